/*
 * Text asset for a special material: an intro entry, a list of entries and a legendary entry, each
 * a title and a body.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "SpecialMaterialTexts", menuName = "ScriptableObjects/SpecialMaterialTexts")]
public class SpecialMaterialTexts : ScriptableObject
{
    [System.Serializable]
    public class Info
    {
        public string title;
        public string text;
    }

    public Info intro;
    public Info[] infos;
    public Info legendary;
}
