/*
 * Pair of an amount and a price, both starting at zero.
 */
using UnityEngine;


public class WeaponCrafted {
    public int amount;
    public float price;

    public WeaponCrafted(){
        amount = 0;
        price = 0;
    }
}
