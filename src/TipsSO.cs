using UnityEngine;

/// <summary>
/// The tips TipController picks from.
/// </summary>
public class TipsSO : ScriptableObject
{
	public string[] tips;
}
