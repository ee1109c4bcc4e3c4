/// <summary>
/// Multiplies the gold a sold weapon earns; Materials.GetGoldWeaponValue finds it by this type
/// name and applies it while active outside warehouse mode.
/// </summary>
public class SellEarningsPotion : Potion
{
	public float multiplier = 2f;

	public override void ImproveMerchantEarnings(ref float value)
	{
		value *= multiplier;
	}
}
