/*
 * Checks start-up and saved state: the new game's starting money and gold, progress coming back on
 * a second ToGame, Escape opening the option popup and later closing it, Escape doing nothing too
 * early, PrefManager defaults for absent keys, Str's marker for unknown text and the L key's log
 * console. Tests boot through Boot, advance frames through Host and read labels, player state and
 * prefs.
 */
using PrefData;
using UnityEngine;
using Xunit;

public class StartTests
{
	const string MONEY = "UI Root/S_01_UIPanel/Anchor_Top/Money/Label";
	const string GOLD = "UI Root/S_01_UIPanel/Anchor_Top/Gold/Label";
	const string OPTION = "UI Root/UIPopup_S10_Option(Clone)/Anchor_Center";

	[Fact]
	public void NewGameReachesTheGameSceneWithTheStartingMoney()
	{
		Boot.NewSave();
		Boot.ToGame();
		SystemTable system = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable;
		// GetFitstMoney and GetFirstGold give the table's starting values, shown in comma format.
		Assert.Equal(Util.NumToCommaStr(system.GetFitstMoney()), Boot.Label(MONEY));
		Assert.Equal(Util.NumToCommaStr(system.GetFirstGold()), Boot.Label(GOLD));
		Assert.NotNull(Host.Lookup("UI Root/S_01_UIPanel/Anchor_Bottom/Btn05"));
		Assert.NotNull(Host.Lookup("UI Root/S_01_Panel/0001"));
	}

	[Fact]
	public void ProgressComesBackOnTheNextStart()
	{
		Boot.NewSave();
		Boot.ToGame();
		// Labels are captured before booting the same save again and must read the same
		// afterwards.
		Boot.Player.SetTotalMoney(4321, true);
		Boot.Player.SetGoldTicket(27);
		Boot.Player.SetPlayerLevel(2);
		string money = Boot.Label(MONEY), gold = Boot.Label(GOLD);
		int floors = Boot.Player.GetDataFloorCount();

		Boot.ToGame();
		Assert.Equal(money, Boot.Label(MONEY));
		Assert.Equal(gold, Boot.Label(GOLD));
		Assert.Equal(2, Boot.Player.GetPlayerLevel());
		Assert.Equal(floors, Boot.Player.GetDataFloorCount());
	}

	[Fact]
	public void BackKeyOpensOptionsThenClosesTheTopPopup()
	{
		Boot.NewSave();
		Boot.ToGamePastTutorial();
		Input.PressKey(KeyCode.Escape);
		Host.Step(3);
		// A missing popup makes the lookup null, which Assert.True fails on.
		Assert.True(Host.Lookup(OPTION)?.activeInHierarchy);
		Input.PressKey(KeyCode.Escape);
		Host.Wait(1f);
		// ?? false lets a destroyed popup count as closed.
		Assert.False(Host.Lookup(OPTION)?.activeInHierarchy ?? false);
	}

	[Fact]
	public void BackKeyDoesNothingBeforeTheScenesAreBuiltOrEarlyInTheTutorial()
	{
		Boot.NewSave();
		Host.Start();
		// Waits up to 30 s for a WorldManager to exist, then counts exception logs during an
		// Escape press; none may occur.
		Assert.True(Host.StepUntil(() => UnityEngine.Object.FindObjectOfType<WorldManager>() != null, 30f));
		int exceptions = 0;
		Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Exception) exceptions++; };
		Application.logMessageReceived += onLog;
		Input.PressKey(KeyCode.Escape);
		Host.Step(3);
		Application.logMessageReceived -= onLog;
		Assert.Equal(0, exceptions);

		Boot.ToGame();
		Input.PressKey(KeyCode.Escape);
		Host.Step(3);
		// Right after ToGame, early in the tutorial, Escape leaves the option popup inactive.
		Assert.False(Host.Lookup(OPTION).activeInHierarchy);
	}

	[Fact]
	public void PrefManagerGivesDefaultsForMissingKeys()
	{
		Boot.NewSave();
		// PrefManager.instance is used without booting, so each Load reads the emptied save and
		// returns its default.
		Engine.Reset();
		PrefManager prefs = PrefManager.instance;
		Assert.True(prefs.LoadPrefOnOffBGM());
		Assert.True(prefs.LoadPrefOnOffSE());
		Assert.Equal(1, prefs.LoadTutSeq());
		Assert.Equal(LANGUAGE_TYPE.MAX, prefs.LoadPrefLanguage());
		prefs.SaveTutSeq(7);
		Assert.Equal(7, prefs.LoadTutSeq());
	}

	[Fact]
	public void StrMarksAMissingKey()
	{
		Boot.NewSave();
		Boot.ToTitle();
		// An unknown key comes back with "##" in front.
		Assert.Equal("##NO_SUCH_TEXT", Str.instance.GetString("NO_SUCH_TEXT"));
	}

	[Fact]
	public void KeyLShowsTheLogConsoleBesideTheFrameRate()
	{
		Boot.NewSave();
		Boot.ToTitle();
		Host.Wait(1.5f);
		// The FPS label is drawn from the start, while log text such as "Title Init End" appears
		// only after L is pressed.
		Assert.Contains(GUI.recordedLabels, l => l.StartsWith("FPS : "));
		Assert.DoesNotContain(GUI.recordedLabels, l => l.Contains("Title Init End"));
		Input.PressKey(KeyCode.L);
		Host.Step(2);
		Assert.Contains(GUI.recordedLabels, l => l.Contains("Title Init End"));
	}
}
