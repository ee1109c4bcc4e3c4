/*
 * Fills one weapon tile in a collection view with a rarity background, the weapon sprite or a
 * placeholder, and a click callback. SetWeapon also handles locked weapons and the first-show
 * animation, while PresetWeapon sets only the two sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionWeaponController : MonoBehaviour {

    [SerializeField] private Image background, weapon;
    [SerializeField] private Button button;

    public void SetWeapon(Weapon w, System.Action<Weapon> callback) {

        // The background sprite name is "r_" followed by the rarity enum name.
        background.sprite = ObjectLoader.LoadSprite("r_" + w.rarity.ToString());

        // A locked legendary weapon shows a placeholder at a fixed 96 by 164 size instead of its
        // art.
        if (w.rarity == Weapon.Rarity.Legendary && !w.unlocked) {
            weapon.sprite = ObjectLoader.LoadSprite("interrogacion");
            weapon.GetComponent<RectTransform>().sizeDelta = new Vector2(96, 164);
        }
        else {
            weapon.sprite = ObjectLoader.LoadWeaponObject(w.prefabName).GetComponent<Image>().sprite;
        }

        // Only unlocked weapons get a click listener; locked ones keep their sprite but are tinted
        // black.
        if (w.unlocked) {
            button.onClick.AddListener(() => callback(w));
        }
        else weapon.color = Color.black;

        if (w.created == false)
            GetComponent<Animator>().SetTrigger("Flow");
    }

    public void PresetWeapon(Weapon w) {

        background.sprite = ObjectLoader.LoadSprite("r_" + w.rarity.ToString());

        if (w.rarity == Weapon.Rarity.Legendary && !w.unlocked) {
            weapon.sprite = ObjectLoader.LoadSprite("interrogacion");
            weapon.GetComponent<RectTransform>().sizeDelta = new Vector2(96, 164);
        }
        else {
            weapon.sprite = ObjectLoader.LoadWeaponObject(w.prefabName).GetComponent<Image>().sprite;
        }
    }
}
