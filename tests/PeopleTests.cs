/*
 * Tests the people on the game floor and a few settings. ToStore boots past the tutorial with one
 * open shop. Person scans the children of the S_01_Panel layer for the first active one with a
 * given name prefix. Payments are checked within 80% to 120% of an amount based on PPM, then
 * against the top-bar label and the saved GameInit. The last tests drive the option popup's BGM
 * and language switches and the first tutorial steps.
 */
using System;
using System.Collections.Generic;
using PrefData;
using UnityEngine;
using Xunit;

public class PeopleTests
{
	const string TOP = "UI Root/S_01_UIPanel/Anchor_Top/";
	const string OPTION = "UI Root/UIPopup_S10_Option(Clone)/Anchor_Center/Window/BtnOption/";
	const string VIP_BUTTON = "UI Root/S_01_UIPanel/Anchor_Bottom/VipButton";

	/// A store past the tutorial at the given level, saved as the game writes it: one open shop 11001 at slot 2
	/// of floor 0, so a slot index and a place in the list of open shops differ.
	static void ToStore(int level)
	{
		Boot.ToGame(() =>
		{
			PrefManager.instance.SaveTutSeq(19);
			PrefManager.instance.SavePrefGameInit(new GameInit { level = level, money = 1000, goldTicket = 50 });
			// The shop's saved open time is 0, the Unix epoch. 11001 sits at slot 2, and its first
			// slot is also 2.
			Boot.SaveFloors(2, 0, (0, 2, 11001, 2));
		});
	}

	/// The first active person on the game layer whose name starts with prefix (and matches the filter).
	static GameObject Person(string prefix, Func<GameObject, bool> filter = null)
	{
		Transform layer = Host.Lookup("UI Root/S_01_Panel").transform;
		for (int i = 0; i < layer.childCount; i++)
		{
			GameObject go = layer.GetChild(i).gameObject;
			// activeSelf decides, not activeInHierarchy. The first match in child order wins, and
			// null comes back if nothing matches.
			if (go.name.StartsWith(prefix) && go.activeSelf && (filter == null || filter(go))) return go;
		}
		return null;
	}

	static double Money() { return Boot.Player.GetTotalMoney(); }
	/// <summary>
	/// Inside this class the name System means this property, so System.GetQscCashValue() and the
	/// like call the system table, not the namespace.
	/// </summary>
	static SystemTable System { get { return MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable; } }

	static void AssertMoneyShown()
	{
		// The label uses thousands separators (N0). It must agree with the money saved in GameInit
		// under common/gameinit.
		Assert.Equal(Money().ToString("N0"), Boot.Label(TOP + "Money/Label"));
		Assert.Equal(Money(), PrefManager.instance.prefLoad<GameInit>("", PlayerPrefs.GetString("common/gameinit")).money);
	}

	[Fact]
	public void ACustomerWalksToTheOpenShopAndLeaves()
	{
		Boot.NewSave();
		ToStore(1);
		GameObject customer = null;
		// Slot 2 is centred on x 0; a customer stops there (±10), on floor 0's line.
		Assert.True(Host.StepUntil(() => (customer = Person("People_", g => !g.name.StartsWith("People_Vip")
			&& Math.Abs(g.transform.localPosition.x) <= 10f)) != null, 30f), "no customer reached the shop");
		// Floor 0's line lies at y = -(SECTION_START_POS + PEOPLE_POS_OFFSETY).
		Assert.Equal(-(Define.SECTION_START_POS + Define.PEOPLE_POS_OFFSETY), customer.transform.localPosition.y);
		// The same object turning inactive counts as leaving.
		Assert.True(Host.StepUntil(() => !customer.activeSelf, 30f), "the customer did not leave");
	}

	[Fact]
	public void TappingAnExclamationCustomerPaysCashOnTheTopBar()
	{
		Boot.NewSave();
		ToStore(2);
		GameObject customer = null;
		// Waits up to 90 s for a non-VIP customer whose Exclamation child is active.
		Assert.True(Host.StepUntil(() => (customer = Person("People_", g => !g.name.StartsWith("People_Vip") && g.transform.Find("Exclamation").gameObject.activeSelf)) != null, 90f));
		double before = Money();
		int ppm = Boot.Player.GetAllIndexPPMnMK();
		// Tap answers "tapped " plus the path when it hit the customer.
		Assert.Equal("tapped " + Host.PathOf(customer), Host.Tap(Host.PathOf(customer)));
		double paid = Money() - before;
		// Pay is the PPM times the QSC cash percent, allowed 80% to 120% with both ends rounded
		// up. A PPM of 100 and a value of 50 give 50 nominal, so 40 to 60 passes.
		Assert.InRange(paid, Math.Ceiling(ppm * System.GetQscCashValue() * 0.01 * 0.8), Math.Ceiling(ppm * System.GetQscCashValue() * 0.01 * 1.2));
		AssertMoneyShown();
		Assert.False(customer.transform.Find("Exclamation").gameObject.activeSelf);
	}

	[Fact]
	public void AVipComesTheButtonFindsItAndTapsPayUntilItsEnergyRunsOut()
	{
		Boot.NewSave();
		ToStore(1);
		Assert.True(Host.StepUntil(() => Host.Lookup(VIP_BUTTON).activeInHierarchy, 20f), "no VIP button");
		// The VIP's arrival lowers satisfaction from its default by the VIP drop number.
		Assert.Equal(System.GetDefCsi() - System.GetCsiVipDropNum(), int.Parse(Boot.Label(TOP + "Satisfaction/Label")));
		int energy = MonoSingleton<PeopleManager>.instance.GetVipEnergy();
		Host.Wait(3f);   // a point a second while the VIP walks
		Assert.InRange(energy - MonoSingleton<PeopleManager>.instance.GetVipEnergy(), 2, 3);
		// Tapping the VIP button must move the game camera vertically within 2 s.
		Transform cam = UnityEngine.Object.FindObjectOfType<Game>().GetCameraManager().GetCamera(CAMERATYPE.TYPE_GAME).transform;
		float camY = cam.position.y;
		Host.Tap(VIP_BUTTON);
		Host.Wait(2f);
		Assert.NotEqual(camY, cam.position.y);

		GameObject vip = Person("People_Vip");
		// Waits until the VIP is within 300 units of x 0.
		Assert.True(Host.StepUntil(() => Math.Abs(vip.transform.localPosition.x) <= 300f, 10f));
		double before = Money();
		int ppm = Boot.Player.GetAllIndexPPMnMK();
		Host.Tap(Host.PathOf(vip));
		// The same 80% to 120% rule as a customer, with VIP_GAIN_CASH as the percent.
		Assert.InRange(Money() - before, Math.Ceiling(ppm * Define.VIP_GAIN_CASH * 0.01 * 0.8), Math.Ceiling(ppm * Define.VIP_GAIN_CASH * 0.01 * 1.2));
		AssertMoneyShown();

		// Tapping on every step spends the VIP's energy. The button must vanish within VIP_SECOND
		// seconds, after which a tap pays nothing.
		Assert.True(Host.StepUntil(() => { Host.Tap(Host.PathOf(vip)); return !Host.Lookup(VIP_BUTTON).activeInHierarchy; }, Define.VIP_SECOND));
		before = Money();
		Host.Tap(Host.PathOf(vip));
		Assert.Equal(before, Money());
		Assert.True(Host.StepUntil(() => !vip.activeSelf, 20f), "the VIP did not leave");
	}

	[Fact]
	public void TheDogsAdPaysItsCash()
	{
		Boot.NewSave();
		ToStore(3);
		GuiGameTop top = UnityEngine.Object.FindObjectOfType<GuiManager_Game>().m_GuiGameTop;
		// A bonus is a dog or a boost at random; a boost is declined so that the next bonus comes.
		for (int i = 0; i < 30 && Person("People_Dog") == null; i++)
		{
			// Each round waits up to 60 s for a dog or a boost, and gives up after 30 rounds.
			Assert.True(Host.StepUntil(() => Person("People_Dog") != null || top.QSC_BOOST > 0, 60f));
			if (top.QSC_BOOST > 0) { Host.Tap(TOP + "Boost"); Host.Tap("MsgBox(Clone)/Window/BtnNo"); }
		}
		GameObject dog = Person("People_Dog");
		Assert.True(Host.StepUntil(() => Math.Abs(dog.transform.localPosition.x) <= 300f, 10f));
		// The dog pays the PPM times the dog value, rounded up: a PPM of 120 and a value of 2.5
		// give 300.
		int cash = Mathf.CeilToInt(Boot.Player.GetAllIndexPPMnMK() * System.GetQscDogValue());
		Host.Tap(Host.PathOf(dog));
		// The box text ends with that amount, comma-formatted.
		Assert.EndsWith(" " + Util.NumToCommaStr(cash), Boot.Label("MsgBox(Clone)/Window/LabelDesc"));
		double before = Money();
		Host.Tap("MsgBox(Clone)/Window/BtnAds");
		Host.Step();
		// After the ad and one step, exactly that cash is added.
		Assert.Equal(before + cash, Money());
		AssertMoneyShown();
	}

	[Fact]
	public void TheBgmSwitchTurnsTheMusicOffAndIsSaved()
	{
		Boot.NewSave();
		Boot.ToGamePastTutorial();
		Host.Tap(TOP + "Option");
		Host.Tap(OPTION + "BtnBGM");
		Assert.Equal(MonoSingleton<Str>.instance.GetString("SETTING_OFF"), Boot.Label(OPTION + "BtnBGM/L_BtnBGM"));
		// Only the BGM source is disabled; the touch sound stays on, and the off state is saved.
		Assert.False(Host.Lookup("Sound/BGM").GetComponent<AudioSource>().enabled);
		Assert.True(Host.Lookup("Sound/SE_TOUCH").GetComponent<AudioSource>().enabled);
		Assert.False(PrefManager.instance.LoadPrefOnOffBGM());
	}

	[Fact]
	public void ChoosingKoreanReloadsTheTitleInKorean()
	{
		Boot.NewSave();
		Boot.ToGamePastTutorial();
		// Label asserts the object exists, so this label must already be found before Option is
		// tapped.
		string english = Boot.Label(OPTION + "BtnLanguage/L_BtnLanguage");
		Host.Tap(TOP + "Option");
		Host.Tap(OPTION + "BtnLanguage");
		Host.Tap("UI Root/UIPopup_S60_Language(Clone)/Anchor_Center/Window/ScrollSection/ScrollLanguageView/Grid/01_BtnKO");
		Assert.Equal("tapped MsgBox(Clone)/Window/BtnYes", Host.Tap("MsgBox(Clone)/Window/BtnYes"));
		// Confirming reloads the title; this waits for its sprite and a ready title scene.
		Assert.True(Host.StepUntil(() => Host.Lookup("UI Root/SpriteTitle") != null && UnityEngine.Object.FindObjectOfType<Title>() is Title t && t.GetSceneReady(), 30f), "no title");
		Assert.Equal(LANGUAGE_TYPE.KOREAN, PrefManager.instance.LoadPrefLanguage());
		// The title prompt now shows SYSTEM_START from the reloaded Korean strings.
		Assert.Equal(MonoSingleton<Str>.instance.GetString("SYSTEM_START"), Boot.Label("UI Root/LabelClick"));
		Host.Tap("UI Root/SpriteTitle");
		Assert.True(Host.StepUntil(() => Host.Lookup(OPTION + "BtnLanguage/L_BtnLanguage") != null, 30f));
		Assert.Equal(MonoSingleton<Str>.instance.GetString("SETTING_KO"), Boot.Label(OPTION + "BtnLanguage/L_BtnLanguage"));
		Assert.NotEqual(english, Boot.Label(OPTION + "BtnLanguage/L_BtnLanguage"));
	}

	[Fact]
	public void ANewGameWalksTheTutorialToHiringAndSavesEachStep()
	{
		Boot.NewSave();
		Boot.ToGame();
		Str str = MonoSingleton<Str>.instance;
		// During the tutorial the tip box is inactive, so the tap reports no active object.
		Assert.StartsWith("no active object", Host.Tap(TOP + "TipBox"));
		Assert.Equal(1, MonoSingleton<WorldManager>.instance.GetTutSeq());
		// Tutorial step 1 is held in memory; OK saves step 2.
		Assert.Equal(str.GetString("TUTORIAL_1"), Boot.Label("TutMsgBox(Clone)/Window/LabelDesc"));
		Host.Tap("TutMsgBox(Clone)/Window/BtnOK");
		Assert.Equal(2, PrefManager.instance.LoadTutSeq());
		Host.Step();
		// Each of step 2's three messages needs its own OK, and only after them is step 3 saved.
		foreach (string key in new[] { "TUTORIAL_2", "TUTORIAL_2_1", "TUTORIAL_2_2" })
		{
			Assert.Equal(str.GetString(key), Boot.Label("TutMsgBox(Clone)/Window/LabelDesc"));
			Host.Tap("TutMsgBox(Clone)/Window/BtnOK");
		}
		Assert.Equal(3, PrefManager.instance.LoadTutSeq());
		Host.Tap("UI Root/S_01_UIPanel/Anchor_Bottom/Btn02");
		EmployeeData manager;
		MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(10511000, out manager);
		// The first staff row's gold button hires; only the first word of the reply is compared.
		Assert.Equal("tapped", Host.Tap("UI Root/UIPopup_S10_Staff(Clone)/Anchor_Center/Window/ScrollSection/ScrollAppView/Grid/0000/BtnGold").Split(' ')[0]);
		// Hiring moves the saved step to 4 and takes the manager's gold price from the starting
		// gold.
		Assert.Equal(4, PrefManager.instance.LoadTutSeq());
		Assert.Equal(str.GetString("TUTORIAL_3"), Boot.Label("TutMsgBox(Clone)/Window/LabelDesc"));
		Assert.Equal(Util.NumToCommaStr(System.GetFirstGold() - manager.employee_price_gold), Boot.Label(TOP + "Gold/Label"));
	}
}
