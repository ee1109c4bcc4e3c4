using UnityEngine;


/// <summary>
/// Esta clase se encarga de guardar todas las referencias que se usan en pantalla
/// para las animaciones de ganar gemas y oro
/// </summary>
public class ProGoldAndGems : MonoBehaviour
{
    /// <summary>
    /// Only the first instance survives; later copies destroy their whole GameObject in Awake.
    /// </summary>
    public static ProGoldAndGems Instance { get; private set; }
    private void Awake()
    {
        // Si no existe ninguna instancia, la ponemos a this y no destruimos
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

}
