using System;

/// <summary>
/// Adds its bonus (percentage points) to the critical probability while it is active.
/// </summary>
public class CriticalPotion : Potion
{
	public float bonus = 25f;

	[NonSerialized] bool applied;
	[NonSerialized] float baseProbability;
	[NonSerialized] float lastProbability;

	public override void CriticalProbability(ref float criticalProbability)
	{
		// A value other than the one left last time was set anew by a passive: it is the new base.
		if (!applied || criticalProbability != lastProbability)
		{
			baseProbability = criticalProbability;
		}

		if (isActive)
		{
			criticalProbability = lastProbability = baseProbability + bonus;
			applied = true;
		}
		else if (applied)
		{
			criticalProbability = baseProbability;
			applied = false;
		}
	}
}
