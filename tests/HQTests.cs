/*
 * Tests the headquarters upgrade and the satisfaction purchase by tapping UI paths, then reading
 * labels, the player and the saved prefs. Each test makes a new save and boots with its own preset
 * prefs. It then compares what the HQ popup, top bar and saves show against the store and system
 * tables. Store reads one level's row, and SavedLevel parses the saved GAME_INIT JSON.
 */
using System.Collections.Generic;
using PrefData;
using UnityEngine;
using Xunit;

public class HQTests
{
	const string W = "UI Root/UIPopup_S10_HQ(Clone)/Anchor_Center/Window/";
	const string Bottom = "UI Root/S_01_UIPanel/Anchor_Bottom/";
	const string Top = "UI Root/S_01_UIPanel/Anchor_Top/";

	static StoreData Store(int level)
	{
		// The lookup's success flag is dropped, so an unknown level gives whatever GetStoreData
		// leaves in data.
		MonoSingleton<WorldManager>.instance.m_DataManager.m_StoreTable.GetStoreData(level, out StoreData data);
		return data;
	}

	static int SavedLevel() { return LitJson.JsonMapper.ToObject<GameInit>(PlayerPrefs.GetString(PrefKey.GAME_INIT)).level; }

	// Past the tutorial, with 2,000 cash and 50 gold tickets at store level 1, and section 11002 (size 2, 5 SP) open on the
	// first of the two floors, saved the way the game saves them.
	static Game BootWithSection(int hqStartTime = 0)
	{
		return Boot.ToGame(() =>
		{
			PrefManager pm = PrefManager.instance;
			pm.SaveTutSeq(19);
			pm.SavePrefGameInit(new GameInit { level = 1, money = 2000, gainMoney = 2000, goldTicket = 50 });
			// Slots 0 and 1 of floor 0 both hold 11002 with first slot 0, so one size-2 section
			// covers both. Its open time is now.
			Boot.SaveFloors(2, Util.GetNowUnixTimeDouble(), (0, 0, 11002, 0), (0, 1, 11002, 0));
			// Zero leaves no upgrade in progress; any other value is saved as the upgrade's start
			// time.
			if (hqStartTime != 0) pm.SavePrefHQStartTime(hqStartTime);
		});
	}

	[Fact]
	public void UpgradeStartedAndFinishedWithGoldTicketsLevelsUpWithANewFloor()
	{
		Boot.NewSave();
		BootWithSection();
		Host.Tap(Bottom + "Btn01");
		Assert.Equal("5", Boot.Label(W + "LabelSection/L_SPCount"));

		Host.Tap(W + "BtnSection/BtnUpgrade");
		Host.Step();
		// Starting the upgrade spends level 1's upgrade cost, leaving 2,000 minus str_up_csh.
		Assert.Equal(Util.NumToCommaStr(2000 - Store(1).str_up_csh), Boot.Label(Top + "Money/Label"));
		int start = PrefManager.instance.LoadPrefHQStartTime();
		Assert.True(start > 0);
		string left = Boot.Label(W + "SliceSection/L_Time");
		// The remaining-time label parses as a TimeSpan that may be up to two seconds under the
		// full level-1 time, since booting and stepping take real time.
		Assert.InRange(System.TimeSpan.Parse(left).TotalSeconds, Store(1).str_up_time - 2, Store(1).str_up_time);
		Assert.Equal(left, Boot.Label("UI Root/S_01_Panel/TopStore/SpriteConsruction/UpgradeTime/L_Time"));

		Host.Tap(W + "TopCameraImg");
		// Tapping the camera image moves the saved start earlier by a cut between the two touch
		// limits, the upper one excluded.
		int cut = start - PrefManager.instance.LoadPrefHQStartTime();
		Assert.InRange(cut, Define.UPGRADE_HQ_TOUCH_SECONT_MIN, Define.UPGRADE_HQ_TOUCH_SECONT_MAX - 1);

		Host.Step();
		// Finish now, then confirm in the box.
		Host.Tap(W + "BtnSection/BtnInstance");
		Host.Tap("MsgBox(Clone)/Window/BtnYes");
		Host.Step();

		Assert.Equal(2, SavedLevel());
		Assert.Equal(0, PrefManager.instance.LoadPrefHQStartTime());
		Assert.Equal(50 - Define.INSTANT_GOLD, Boot.Player.GetGoldTicket()); // under a minute left: one minute's price
		// The floor count grows from 2 by level 2's extra floors.
		Assert.Equal(2 + Store(2).str_exp_spc, Boot.Player.GetDataFloorCount());
		Assert.Equal(MonoSingleton<Str>.instance.GetString(Store(2).storeName), Boot.Label(W + "LabelSection/L_StoreLevel"));
		// At level 2, Btn03 takes taps while Btn04 still does not.
		Assert.True(Host.Lookup(Bottom + "Btn03").GetComponent<BoxCollider>().enabled);
		Assert.False(Host.Lookup(Bottom + "Btn04").GetComponent<BoxCollider>().enabled);
		// The banner's level sprite stays hidden until it slides in.
		Assert.Equal(0f, Host.Lookup("UI Root/S_01_UIPanel/LevelUp(Clone)/sp_level").GetComponent<UIWidget>().alpha);
	}

	[Fact]
	public void UpgradeWhoseTimeRunsOutCompletesFreeOnceAtStartOrUnderAnOpenFinishNowBox()
	{
		Boot.NewSave();
		BootWithSection(Util.GetNowUnixTimeInt() - 31); // level 1's timer is 30 s

		// Started 31 s before boot, the upgrade is already due. It completes during start-up,
		// costing neither gold nor money and adding a floor.
		Assert.Equal(2, SavedLevel());
		Assert.Equal(0, PrefManager.instance.LoadPrefHQStartTime());
		Assert.Equal(50d, Boot.Player.GetGoldTicket());
		Assert.Equal(2000d, Boot.Player.GetTotalMoney());
		Assert.Equal(3, Boot.Player.GetDataFloorCount());

		Boot.NewSave();
		// This time 2 s remain, so the finish-now box opens before the timer ends.
		BootWithSection(Util.GetNowUnixTimeInt() - 28);
		Host.Tap(Bottom + "Btn01");
		Host.Tap(W + "BtnSection/BtnInstance");
		// The timer reads the clock, so its last second ends in real time, under the open box.
		for (int i = 0; i < 40 && SavedLevel() == 1; i++) { System.Threading.Thread.Sleep(100); Host.Step(); }
		Assert.Equal(2, SavedLevel());
		// The box still takes the tap after the timer finished. The level, gold and floors show
		// that the upgrade completed only once.
		Assert.StartsWith("tapped", Host.Tap("MsgBox(Clone)/Window/BtnYes"));
		Host.Step();
		Assert.Equal(2, SavedLevel());
		Assert.Equal(50d, Boot.Player.GetGoldTicket());
		Assert.Equal(3, Boot.Player.GetDataFloorCount());
	}

	[Fact]
	public void SatisfactionIsBoughtUpTo100ForGoldTickets()
	{
		Boot.NewSave();
		// No GameInit is saved, so gold starts at the system table's first gold. Satisfaction is
		// saved at 50.
		Boot.ToGame(() => { PrefManager.instance.SaveTutSeq(19); PrefManager.instance.SavePrefCsiData(50); });
		Host.Tap(Top + "Satisfaction");
		Host.Tap("MsgBox(Clone)/Window/BtnGold");
		Host.Wait(0.3f);

		SystemTable system = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable;
		Assert.Equal(Util.NumToCommaStr(system.GetFirstGold() - system.GetCsiUpGold()), Boot.Label(Top + "Gold/Label"));
		Assert.Equal("100", Boot.Label(Top + "Satisfaction/Label"));
		// At 100 the satisfaction sprite switches to VeryGood.
		Assert.Equal("VeryGood", Host.Lookup(Top + "Satisfaction").GetComponent<UISprite>().spriteName);
		Assert.Equal(100, PrefManager.instance.LoadPrefCsiData());
	}

	[Fact]
	public void UpgradeWithoutEnoughSPShowsTheNeedSPBox()
	{
		Boot.NewSave();
		// The default save has no open section, so there is no SP to spend.
		Boot.ToGamePastTutorial();
		Host.Tap(Bottom + "Btn01");
		Host.Tap(W + "BtnSection/BtnUpgrade");

		Assert.Equal(MonoSingleton<Str>.instance.GetString("SYSTEM_NEEDSP"), Boot.Label("MsgBox(Clone)/Window/LabelDesc"));
		// Nothing is charged: money still shows the table's first money, and no start time is
		// saved.
		Assert.Equal(Util.NumToCommaStr(MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetFitstMoney()), Boot.Label(Top + "Money/Label"));
		Assert.Equal(0, PrefManager.instance.LoadPrefHQStartTime());
		Assert.True(Host.Lookup(W + "BtnSection/BtnUpgrade").activeInHierarchy);
	}
}
