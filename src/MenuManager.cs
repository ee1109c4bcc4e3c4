/*
 * Keeps the first MenuManager as the static Instance and destroys the GameObject of any later
 * copy.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
        {
            Debug.Log("Ya se ha instanciado el MenuManager");
            Destroy(gameObject);
        }
    }
}
