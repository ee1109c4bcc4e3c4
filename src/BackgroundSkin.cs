/*
 * Skin asset for the background: scene, light, fire-light and anvil sprites, the fire colour, gold
 * and gem gift sprites with a shared scale, and the name of a background music track.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BackgroundSkin", menuName = "ScriptableObjects/Skins/BackgroundSkin")]
public class BackgroundSkin : Skin
{
    [Header("Data")]
    public Sprite background;
    public Sprite backgroundLight;
    public Sprite fireLight;
    public Sprite anvil;
    public Color fireColor;
    public Sprite giftGoldSprite;
    public Sprite giftGemSprite;
    public float giftScale;

    [Header("Music")]
    public string backgroundMusic;
}
