using UnityEngine;

/// <summary>
/// Script attached to the item when it is created on the conveyor belt
/// Each item has particular information that can be collected by the brake manager when the item is braked
/// </summary>
public class WeaponController : MonoBehaviour
{
    // Local bool to see if the item can be sold (It has to be active to brake it)
    private bool canGet;
    // How repaired amount the item has now
    private float health;
    // How repaired the item has
    public float maxHealth;

    #region Start & Update

    /// <summary>
    /// Function to activate the weapon to let it go down the conveyor belt
    /// </summary>
    private void Start()
    {
        // The weapon can be sold only 0.3 seconds after it spawns.
        Invoke("Activate", 0.3f);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Function to return if the player can sell this weapon
    /// </summary>
    /// <returns>return true if it is active and ready to be sold</returns>
    public bool CanSellWeapon()
    {
        return canGet;
    }

    /// <summary>
    /// Function to change the bool canGet to true
    /// </summary>
    private void Activate()
    {
        canGet = true;
    }

    /// <summary>
    /// Function to destroy this weapon, call it when the item has been sold and we can destroy it
    /// </summary>
    public void DestroyWeapon()
    {
        GameManager.Instance.AddWeaponToWarehouse();
        Destroy(gameObject);
    }

    /// <summary>
    /// Function That Call The Creation Of The New Material
    /// </summary>
    public void CreateMaterial()
    {
        GameManager.Instance.CreateNewMaterial(false);
    }

    /// <summary>
    /// Function To Create A Life Weapon
    /// </summary>
    public void SetHealth(float h)
    {
        Debug.Log("LLamo a setHealth()");
        // A new weapon starts with zero health that counts up toward maxHealth.
        health = 0;
        maxHealth = h;
        GameManager.Instance.UpdateLife(health);
    }

    /// <summary>
    /// Function to create a Life bar lesser 
    /// </summary>
    /// <param name="maxHealthValue">that's the bar lesser</param>
    public void SetRepairHealth(float maxHealthValue)
    {
        // A repair job starts at half of the maximum, e.g. 100 gives 50.
        health = maxHealthValue / 2;
        maxHealth = maxHealthValue;
        GameManager.Instance.UpdateLife(health);
    }

    /// <summary>
    /// Function to repair the weapon when is fixed 
    /// </summary>
    /// <param name="amount">the amount to repair</param>
    /// <returns></returns>
    public bool Repaired(float amount)
    {
        // At zero health, repairs of zero or less are ignored, so health does not go negative from
        // zero.
        if (health != 0 || amount > 0)
        {
            health += amount;
        }

        GameManager.Instance.UpdateLife(health);

        // Reaching or passing maxHealth counts as repaired; health is not capped.
        if (health >= maxHealth)
        {
            return true;
        }

        return false;
    }

    #endregion
}
