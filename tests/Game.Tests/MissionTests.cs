/*
 * Plays mission flows through the mission board: missions arriving on a timer, a mission bought
 * early, requirements met to earn rewards, boss missions that win or fail, and a repair mission
 * carried across a save and a reboot. StartBoss ends the tutorial, waits for phase 0's missions,
 * meets their requirements through the MissionController cards and starts the boss. The cards only
 * exist while OpenBoard has the board panel loaded, so Card is always used after it. Unlocks reads
 * and closes up to eight Unlocker popups in turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	[Fact]
	public void TimerMissionIsBoughtAndPaysItsRewardFromTheBoard()
	{
		Player.Commands player = World.Boot();
		player.Execute("call TutorialManager.EndTutorial");
		// Ten seconds after the tutorial ends is enough for the first mission to arrive.
		player.Execute("wait 10");

		// One timer: the first mission at once, then a second counting down one second a second.
		Assert.Equal("The Captain's Order", Assert.Single(GlobalManager.Instance.currentMissions).title);
		// timePassed counts seconds toward the next mission, and the board shows 30 minus it. For
		// example, 9 seconds passed gives "Next Mission: 21".
		Assert.InRange(MissionsManager.Instance.timePassed, 8, 10);
		OpenBoard(player);
		Assert.Contains(player.Texts(), t => t.EndsWith("Timer: Next Mission: " + (30 - MissionsManager.Instance.timePassed)));

		// Without the gems nothing is bought; near the end of the wait it is free.
		player.Execute("call MissionsBoardManager.ForceNewMission");
		Assert.Single(GlobalManager.Instance.currentMissions);
		// After 17 more seconds, roughly 26 to 27 of the 30 have passed.
		player.Execute("wait 17");
		// The manager's gems figure has dropped to 0, so the next forced call adds The Village
		// Well.
		Assert.Equal(0, MissionsManager.Instance.gems);
		player.Execute("call MissionsBoardManager.ForceNewMission");
		player.Execute("wait 1");
		Assert.Contains(player.Texts(), t => t.EndsWith("Title: The Village Well"));

		GlobalManager.Instance.AddGold(25);
		// Meeting the card's one requirement completes it. The 3 s wait lets the payout and the
		// card's removal run.
		Card("The Village Well").AddRequirement();
		player.Execute("wait 3");

		// These are the final totals after the mission takes its gold and pays its reward.
		Assert.Equal(15, GlobalManager.Instance.gold);
		Assert.Equal(3, GlobalManager.Instance.gems);
		Assert.Equal(1, GlobalManager.Instance.missionsInfo.completedMissions);
		Assert.DoesNotContain(player.Texts(), t => t.EndsWith("Title: The Village Well"));
	}

	[Fact]
	public void BossMissionCompletesThePhase()
	{
		Player.Commands player = World.Boot();
		// Unlocked potions are counted before the boss so the test can check the two potions it
		// grants.
		int potions = GlobalManager.Instance.potions.list.Count(p => p.isUnlocked);
		StartBoss(player);
		float fame = DataManager.Instance.Fame;

		// Taps up to 150 times and stops as soon as the phase leaves 0. The 6 s wait lets rewards
		// and unlock popups settle.
		for (int i = 0; i < 150 && GlobalManager.Instance.phase == 0; i++)
			player.Execute("tap");
		player.Execute("wait 6");

		Assert.Equal(1, GlobalManager.Instance.phase);
		Assert.Equal(1, GlobalManager.Instance.materialSelected);
		// A won boss advances the phase but adds nothing to completedMissions.
		Assert.Equal(0, GlobalManager.Instance.missionsInfo.completedMissions);
		Assert.Equal(1, GlobalManager.Instance.tickets);
		Assert.True(DataManager.Instance.Fame >= fame + 100);
		Assert.Equal(potions + 2, GlobalManager.Instance.potions.list.Count(p => p.isUnlocked));
		Assert.True(GlobalManager.Instance.blacksmith.passives.First(p => p.name == "GoldPerSecondPassive").unlocked);
		// Unlocks returns eight entries, with null for each read after the popups run out. Only
		// the presence of these titles is checked, not their order.
		string[] unlocks = Unlocks(player);
		Assert.Contains("Phase Completed!", unlocks);
		Assert.Contains("Bronze Unlocked!", unlocks);
		// The next phase's first mission replaces the boss on the board.
		Assert.Equal("Arm the Militia", Assert.Single(GlobalManager.Instance.currentMissions).title);
	}

	[Fact]
	public void BossMissionFailsOnTimeOrAbortAndStaysOnTheBoard()
	{
		Player.Commands player = World.Boot();
		StartBoss(player);

		// With no taps for 31 s the boss runs out of time. The selected mission drops back to
		// SubType.None.
		player.Execute("wait 31");
		Assert.Contains(player.Texts(), t => t.EndsWith("MissionPopup/Text: Mission Failed!"));
		Assert.Equal(Mission.SubType.None, GlobalManager.Instance.missionSelected.subType);

		OpenBoard(player);
		player.Execute("click DoButton");
		player.Execute("wait 4");
		// The failed boss is still on the board, and DoButton starts it again.
		Assert.Equal(Mission.SubType.Boss, GlobalManager.Instance.missionSelected.subType);
		player.Execute("call GameManager.AbortBossMission");
		player.Execute("wait 1");

		Assert.Equal(Mission.SubType.None, GlobalManager.Instance.missionSelected.subType);
		// An abort leaves the phase at 0 and keeps the golem as the only mission.
		Assert.Equal(0, GlobalManager.Instance.phase);
		Assert.Equal("The Bronze Golem", Assert.Single(GlobalManager.Instance.currentMissions).title);
	}

	[Fact]
	public void SavedRepairMissionComesBackAndPaysWhenRepaired()
	{
		// Both boots below share this save folder.
		string save = World.NewSaveFolder();
		Player.Commands player = World.Boot(save);
		StartBoss(player);
		// Taps up to 300 times, until material 1 has an unlocked weapon.
		for (int i = 0; i < 300 && GlobalManager.Instance.materialsInfo.materials[1].unlockedWeapons == 0; i++)
			player.Execute("tap");
		// Three swords and two axes meet Arm the Militia's requirement.
		GlobalManager.Instance.weaponsCounter.AddWeapon(Weapon.Type.Sword, 1);
		GlobalManager.Instance.weaponsCounter.AddWeapon(Weapon.Type.Sword, 1);
		GlobalManager.Instance.weaponsCounter.AddWeapon(Weapon.Type.Sword, 1);
		GlobalManager.Instance.weaponsCounter.AddWeapon(Weapon.Type.Axe, 1);
		GlobalManager.Instance.weaponsCounter.AddWeapon(Weapon.Type.Axe, 1);
		OpenBoard(player);
		Card("Arm the Militia").AddRequirement();
		player.Execute("wait 31");
		// Quit ends the first run, and the next Boot reads the same folder.
		EngineHost.Quit();

		player = World.Boot(save);
		// The second boot opens with the daily reward flow, which has to be clicked through before
		// the board can be used.
		player.Execute("click Day1");
		player.Execute("wait 1");
		player.Execute("click DailyReward/CloseButton");
		player.Execute("click AcceptButton");
		player.Execute("wait 1");
		// A count of 0 means no Blocker remains from the startup popups.
		Assert.Equal(0u, Blocker.NumBlocks);
		OpenBoard(player);
		Assert.Contains(player.Texts(), t => t.EndsWith("Info0: Requires: 40 secs  |  Repair weapons: 3"));
		player.Execute("click DoButton");
		Assert.Contains(player.Texts(), t => t.EndsWith("Repair the weapons as fast as you can!"));
		player.Execute("wait 3");
		float gold = GlobalManager.Instance.gold;
		RepairSliderController bar = World.Find<RepairSliderController>();
		// Each step taps only while DetectRepairBar returns above 0 and otherwise waits 0.03 s,
		// for up to 600 steps or until a second mission completes.
		for (int i = 0; i < 600 && GlobalManager.Instance.missionsInfo.completedMissions < 2; i++)
			player.Execute(bar.DetectRepairBar() > 0 ? "tap" : "wait 0.03");
		player.Execute("wait 6");

		// Paid once, off the board, and the phase's boss follows.
		Assert.Equal(gold + 40, GlobalManager.Instance.gold);
		Assert.Equal(2, GlobalManager.Instance.missionsInfo.completedMissions);
		Assert.Equal("The Iron Drake", Assert.Single(GlobalManager.Instance.currentMissions).title);
	}

	// Plays phase 0's two night missions from the board, then starts the boss it brings.
	static void StartBoss(Player.Commands player)
	{
		player.Execute("call TutorialManager.EndTutorial");
		// After 31 s both phase 0 missions are on the board.
		player.Execute("wait 31");
		// One sword, axe and dagger plus 10 gold meet both missions' requirements.
		GlobalManager.Instance.weaponsCounter.AddWeapon(Weapon.Type.Sword, 1);
		GlobalManager.Instance.weaponsCounter.AddWeapon(Weapon.Type.Axe, 1);
		GlobalManager.Instance.weaponsCounter.AddWeapon(Weapon.Type.Dagger, 1);
		GlobalManager.Instance.AddGold(10);
		OpenBoard(player);
		Card("The Captain's Order").AddRequirement();
		Card("The Village Well").AddRequirement();
		player.Execute("wait 2");
		Assert.Equal("The Bronze Golem", Assert.Single(GlobalManager.Instance.currentMissions).title);
		player.Execute("click DoButton");
		Assert.Contains(player.Texts(), t => t.EndsWith("Forge the new material as fast as you can!"));
		player.Execute("wait 3");
	}

	static void OpenBoard(Player.Commands player)
	{
		player.Execute("call ObjectDummyLoader.LoadSceneObject MissionBoardPanel");
		player.Execute("wait 1");
	}

	static MissionController Card(string title)
	{
		// Returns null when no card with that title is on the board, and a following
		// AddRequirement call then throws.
		return EngineHost.FindAll<MissionController>().Find(c => c.mission.title == title);
	}

	// The Unlocker's titles, closing each in turn.
	static string[] Unlocks(Player.Commands player)
	{
		// Texts() is read again on each pass. FirstOrDefault gives null once no title shows, ?.
		// passes that null through, and Close is called every time regardless.
		return Enumerable.Range(0, 8).Select(i =>
		{
			string title = player.Texts().FirstOrDefault(t => t.StartsWith("Unlocker/Panel/Title: "));
			Unlocker.Instance.Close();
			return title?.Substring("Unlocker/Panel/Title: ".Length);
		}).ToArray();
	}
}
