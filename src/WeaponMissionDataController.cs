/*
 * Shows a mission row's name, current and max values in three UI Text fields, from ints formatted
 * with ToString or from ready-made strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponMissionDataController : MonoBehaviour
{
    [SerializeField] Text name;
    [SerializeField] Text current;
    [SerializeField] Text max;

    public void SetInfo(string name, int current, int max)
    {
        this.name.text = name;
        this.current.text = current.ToString();
        this.max.text = max.ToString();
    }

    public void SetInfo(string name, string current, string max)
    {
        this.name.text = name;
        this.current.text = current;
        this.max.text = max;
    }
}
