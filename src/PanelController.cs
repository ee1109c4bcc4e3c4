/*
 * Switches named panels. Start activates startPanel, Activate shows every panel with that name and
 * hides the rest, and Show and Hide toggle only the first match.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class ObjectInfo
{
    public string name;
    public GameObject gameObject;
}

public class PanelController : MonoBehaviour
{
    [SerializeField]
    List<ObjectInfo> panels;

    public string startPanel;

    void Start()
    {
        Activate(startPanel);
    }

    public void Activate(string name)
    {
        foreach (ObjectInfo obj in panels)
        {
            obj.gameObject.SetActive(obj.name == name);
        }
    }

    public void Show(string name)
    {
        // Find returns null for an unknown name, so the gameObject access throws.
        panels.Find(x => x.name == name).gameObject.SetActive(true);
    }

    public void Hide(string name)
    {
        panels.Find(x => x.name == name).gameObject.SetActive(false);
    }

}
