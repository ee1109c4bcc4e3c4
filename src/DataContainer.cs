using UnityEngine;

/// <summary>
/// This component holds no state and does nothing.
/// </summary>
public class DataContainer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
