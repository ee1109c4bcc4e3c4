using System.Linq;
using UnityEngine;
using Xunit;

public class RouletteTests
{
	const string Offer = "Spin the wheel!";

	[Fact]
	public void TheOfferSpinsTheWheelPaysTheSliceAndClosesBackToTheGame()
	{
		Player.Commands player = BootPastTutorial();
		Assert.InRange(WaitForOffer(player), 150, 301);
		player.Execute("wait 1");

		// Seeded: the wheel stops three quarters of a turn on, with Slice2 (gold, not a lot) under the detector.
		Random.InitState(2);
		player.Execute("click CircusPanel/CircusButton");
		Assert.Equal("SpinPanel(Clone)", ObjectLoader.Instance.objectLoaded.name);
		Assert.DoesNotContain(player.Texts(), t => t.EndsWith(Offer));
		Assert.False(GameManager.Instance.CanSmash());
		player.Execute("wait 10");

		DetectorSpiner wheel = World.Find<DetectorSpiner>();
		Assert.True(Vector3.Distance(wheel.overlapPoint.position, Slice(wheel, "Slice2").position) < 0.01f);
		Assert.Equal(20 * SellValue(), GlobalManager.Instance.gold);

		GiftCenter.Instance.minTime = GiftCenter.Instance.maxTime = 5;
		player.Execute("click SpinPanel(Clone)/CloseButton");
		Assert.Null(ObjectLoader.Instance.objectLoaded);
		Assert.Equal(0u, Blocker.NumBlocks);
		Assert.True(GameManager.Instance.CanSmash());
		Assert.InRange(WaitForOffer(player), 5, 7);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AGemSlicePaysItsGemsAndTheSpinerShowsThem()
	{
		Player.Commands player = BootPastTutorial();
		OfferSoon(player);
		player.Execute("wait 1");
		// Seeded: the wheel stops on Slice3 (gems, a lot).
		Random.InitState(19);
		player.Execute("click CircusPanel/CircusButton");
		player.Execute("wait 6");
		Assert.Equal(0, GlobalManager.Instance.gold);
		Assert.Equal(125, GlobalManager.Instance.gems);
		Assert.Contains(player.Texts(), t => t.EndsWith("SpinPanel(Clone)/Counters/Gems: 125"));
	}

	[Fact]
	public void TheOfferIgnoresTheFirstPressAndItsCloseRestartsTheCounter()
	{
		Player.Commands player = BootPastTutorial();
		OfferSoon(player);
		player.Execute("click CircusPanel/CircusButton");
		player.Execute("click CircusPanel/CloseCircusButton");
		Assert.Null(ObjectLoader.Instance.objectLoaded);
		Assert.Contains(player.Texts(), t => t.EndsWith(Offer));

		player.Execute("wait 1");
		GiftCenter.Instance.minTime = GiftCenter.Instance.maxTime = 5;
		player.Execute("click CircusPanel/CloseCircusButton");
		Assert.DoesNotContain(player.Texts(), t => t.EndsWith(Offer));
		Assert.Equal(0u, Blocker.NumBlocks);
		Assert.Null(ObjectLoader.Instance.objectLoaded);
		Assert.InRange(WaitForOffer(player), 5, 7);
	}

	static Player.Commands BootPastTutorial()
	{
		// Seeded before the boot: GiftCenter draws its delay (here about 157 s) as it starts.
		Random.InitState(5);
		return World.AfterTutorial();
	}

	// Restarts the counter with a 5 s delay and waits for the offer.
	static void OfferSoon(Player.Commands player)
	{
		GiftCenter.Instance.StopAllCoroutines();
		GiftCenter.Instance.minTime = GiftCenter.Instance.maxTime = 5;
		GiftCenter.Instance.StartCounter();
		WaitForOffer(player);
	}

	// Plays on in 0.2 s steps until the offer shows; the game time that took.
	static float WaitForOffer(Player.Commands player)
	{
		float start = Time.time;
		while (!player.Texts().Any(t => t.EndsWith(Offer)) && Time.time - start < 400)
			player.Execute("wait 0.2");
		return Time.time - start;
	}

	static float SellValue()
	{
		return Equations.Merchant.SellPhaseMultiplier(GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial().levelPassiveSell, GlobalManager.Instance.phase);
	}

	static Transform Slice(DetectorSpiner wheel, string name)
	{
		return wheel.transform.Find(name);
	}
}
