using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of potions: the catalogue on GlobalManager, or the ones being drunk on BlackSmith.
/// </summary>
public class Potions : ScriptableObject
{
	public List<Potion> list = new List<Potion>();
}
