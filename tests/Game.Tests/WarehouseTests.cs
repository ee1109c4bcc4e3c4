using Xunit;

public class WarehouseTests
{
	[Fact]
	public void WeaponsCountAddsRemovesAndTotals()
	{
		Warehouse.WeaponsCount count = new Warehouse.WeaponsCount();
		count.AddWeapon(Weapon.Type.Sword, 30);
		count.AddWeapon(Weapon.Type.Sword, 70);
		count.AddWeapon(Weapon.Type.Axe, 10);

		count.RemoveWeapons(1, Weapon.Type.Sword);

		Assert.Equal(2, count.GetTotalWeapons());
		Assert.Equal(60, count.GetPotentialGold());
	}
}
