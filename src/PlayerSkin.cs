/*
 * Player skin asset with a prefab and the names of five sounds grouped in a serializable struct.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerSkin", menuName = "ScriptableObjects/Skins/PlayerSkin")]
public class PlayerSkin : Skin
{
    public GameObject prefab;

    [Header("Sounds")]
    public Sounds sounds;

    [System.Serializable]
    public struct Sounds
    {
        public string extasis;
        public string hello;
        public string cof;
        public string potion;
        public string gema;
    }
}
