/*
 * Drives the game through its UI by tapping scene-object paths, then checks labels, player state
 * and saved prefs for building, timed construction, instant finishing, upgrading, demolishing,
 * collecting money and dragging the camera. Each test starts from Boot.NewSave and then either
 * walks past the tutorial or boots a hand-made save of floors and shops through BootWithFloors.
 * HireAndOpenSlot comes before any purchase, because the first test shows that no shop card is
 * offered until the grocery HQ staff member is hired. Expected prices, times, caps and SP are read
 * from the section level and system tables, so the tests follow any change to those tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 3, 4, 5 and 16: build, construction, upgrade, demolish, earn and collect, camera.
public class SectionTests
{
	/// <summary>
	/// Path prefixes of scene objects, joined with child names to address buttons and labels; the
	/// "(Clone)" parts name instantiated popup prefabs.
	/// </summary>
	const string Top = "UI Root/S_01_UIPanel/Anchor_Top/";
	const string Floor0 = "UI Root/S_01_Panel/0000/";
	const string Overlay = "UI Root/S_01_Panel/Construction(Clone)";
	const string Staff = "UI Root/UIPopup_S10_Staff(Clone)/Anchor_Center/Window/";
	const string Sec = "UI Root/UIPopup_S10_Section(Clone)/Anchor_Center/Window/";
	const string Con = "UI Root/UIPopup_S10_Construction(Clone)/Anchor_Center/Window/";
	const string Up = "UI Root/UIPopup_S10_Upgrade(Clone)/Anchor_Center/Window/";
	const string Box = "MsgBox(Clone)/Window/";

	/// <summary>
	/// Fails the test unless the host's reply starts with "tapped", then steps one frame so the
	/// tap's effects are in place before the next check.
	/// </summary>
	static void Tap(string path) { Assert.StartsWith("tapped", Host.Tap(path)); Host.Step(); }
	/// <summary>
	/// Reads the level row of a section code from the loaded table; every expected price, build
	/// time, cap and SP value below comes from it.
	/// </summary>
	static SectionLevelData Row(int code, int level) { return MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionLevelTable.GetSectionType(code, level); }
	/// <summary>
	/// Formats a number with Util.NumToCommaStr, the form the labels show, so expected strings
	/// compare equal.
	/// </summary>
	static string N(double v) { return Util.NumToCommaStr(v); }

	// Hires the fixed grocery manager applicant (10511000) in the Staff popup, then taps slot Index01 of floor 0.
	static void HireAndOpenSlot()
	{
		// Btn02 on the bottom bar opens the Staff popup, and card 0000 in its applicant grid is
		// hired for gold.
		Tap("UI Root/S_01_UIPanel/Anchor_Bottom/Btn02");
		Tap(Staff + "ScrollSection/ScrollAppView/Grid/0000/BtnGold");
		Tap(Staff + "BtnSection/BtnClose");
		// The wait gives the Section popup time to appear before its cards are looked up.
		Tap(Floor0 + "Index01");
		Host.Wait(0.2f);
	}

	// Builds section code from the open Section popup and finishes it with BtnInstant in the Construction popup.
	static void BuildAndFinish(int code)
	{
		// Cards are named by code plus "__1", matching the level-1 table row; BtnAdd pays and
		// starts the timed build.
		Tap(Sec + "ScrollSection/" + code + "__1/BtnAdd");
		// Tapping the construction overlay opens the Construction popup; the 2.5 s wait lets the
		// instant finish complete before the caller goes on.
		Tap(Overlay);
		Tap(Con + "BtnInstant");
		Host.Wait(2.5f);
	}

	// A save past the tutorial whose floors hold the given shops, opened at the given Unix time.
	static Game BootWithFloors(int floors, double time = 0, params (int floor, int slot, int code, int start)[] shops)
	{
		// Tutorial step and floors are written inside the Boot.ToGame callback, so the game loads
		// them as an existing save; a time in the past lets a shop fill its money gauge before the
		// game opens.
		return Boot.ToGame(() =>
		{
			PrefData.PrefManager.instance.SaveTutSeq(19);
			Boot.SaveFloors(floors, time, shops);
		});
	}

	[Fact]
	public void BuildingForCashCountsDownAndTapsOpenTheShop()
	{
		Boot.NewSave();
		Boot.ToGamePastTutorial();
		Tap(Floor0 + "Index01");
		Host.Wait(0.2f);
		Assert.False(Boot.Shown(Sec + "ScrollSection/11001__1"));   // no grocery HQ staff yet: no card
		Tap(Sec + "BtnSection/BtnClose");

		HireAndOpenSlot();
		SectionLevelData row = Row(11001, 1);
		// The card's price label must show the level-1 purchase cash.
		Assert.Equal(N(row.section_purchase_cash), Boot.Label(Sec + "ScrollSection/11001__1/BtnAdd/L_Money"));
		double money = Boot.Player.GetTotalMoney();
		Tap(Sec + "ScrollSection/11001__1/BtnAdd");
		// Cash falls by exactly that price at the tap, and the Section popup closes.
		Assert.Equal(N(money - row.section_purchase_cash), Boot.Label(Top + "Money/Label"));
		Assert.False(Boot.Shown(Sec + "BtnSection/BtnClose"));
		// The text after LabelTime's first six characters is parsed as seconds left; one second of
		// slack covers the frame that ran since the build began.
		Assert.InRange(int.Parse(Boot.Label(Overlay + "/LabelTime").Substring(6)), row.section_install_second - 1, row.section_install_second);

		Tap(Overlay);
		// The popup title joins "LV.1 " with the localized section name.
		Assert.Equal("LV.1 " + MonoSingleton<Str>.instance.Get("SCTNAME_11001"), Boot.Label(Con + "L_Title"));
		for (int i = 0; i < 4; i++) Host.Tap(Con + "Panel/Sprite");   // each tap takes 3 to 8 s off the 10 s
		// Four taps of at least 3 s each remove at least 12 s, more than the 10 s build, so after
		// the wait the shop is open.
		Host.Wait(2.5f);

		// Finishing closes the Construction popup, removes the overlay and activates the shop in
		// floor 0, slot 0.
		Assert.False(Boot.Shown(Con + "L_Title"));
		Assert.Null(Host.Lookup(Overlay));
		Assert.True(Boot.Player.GetDataShopInfo(0, 0).isActive);
		// The gauge reads "<stored> / <cap>" with the table's default cap, and the SP counter
		// shows the section's SP value.
		Assert.EndsWith(" / " + N(row.section_def_max), Boot.Label(Floor0 + "BtnSection/BtnMoney/LabelMoney"));
		Assert.Equal(row.section_sp.ToString(), Boot.Label(Top + "SP/Label"));
	}

	[Fact]
	public void InstantFinishCostsTheMinutesLeftRoundedUpTimesThePrice()
	{
		Boot.NewSave();
		Boot.ToGamePastTutorial();
		HireAndOpenSlot();
		double gold = Boot.Player.GetGoldTicket();
		Tap(Sec + "ScrollSection/11002__1/BtnAdd");
		Tap(Overlay);
		int minutes = (Row(11002, 1).section_install_second + 59) / 60;   // 90 s -> 2 minutes
		MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetLoadData(0, out SystemTableData system);
		// Price is minutes times the system table's per-minute gold rate, rounded up; a rate of
		// 1.5, for example, would make 2 minutes cost 3.
		int price = Mathf.CeilToInt(minutes * system.sp_gd_pm);
		Assert.Equal(price.ToString(), Boot.Label(Con + "BtnInstant/L_Gold"));

		Tap(Con + "BtnInstant");
		Assert.Equal(N(gold - price), Boot.Label(Top + "Gold/Label"));
		Assert.True(Boot.Player.GetDataShopInfo(0, 0).isActive);
		Assert.True(Boot.Player.GetDataShopInfo(0, 1).isActive);
	}

	[Fact]
	public void UpgradingToTheTopLevelFinishesAndDemolishFreesTheSlot()
	{
		Boot.NewSave();
		Boot.ToGamePastTutorial();
		HireAndOpenSlot();
		BuildAndFinish(11001);
		// Each level above 1, up to the table's maximum, is paid in gold tickets and then finished
		// instantly.
		int max = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetMaxSectionLevel();
		for (int level = 2; level <= max; level++)
		{
			Tap(Floor0 + "Index01");
			double gold = Boot.Player.GetGoldTicket();
			Assert.Equal(N(Row(11001, level).section_purchase_goldticket), Boot.Label(Up + "BtnUpgradeGold/L_Gold"));
			Tap(Up + "BtnUpgradeGold");
			// Level and inactive state change at payment, before construction ends.
			Assert.Equal(gold - Row(11001, level).section_purchase_goldticket, Boot.Player.GetGoldTicket());
			Assert.Equal(level, Boot.Player.GetSectionLevel(0, 0));
			Assert.False(Boot.Player.GetDataShopInfo(0, 0).isActive);
			Tap(Overlay);
			Tap(Con + "BtnInstant");
			Host.Wait(2.5f);
			Assert.True(Boot.Player.GetDataShopInfo(0, 0).isActive);
			Assert.Null(Host.Lookup(Overlay));   // also at the top level, which plays no effect
		}

		Tap(Floor0 + "Index01");
		// At the top level the upgrade button is hidden, leaving demolish.
		Assert.False(Boot.Shown(Up + "BtnUpgradeGold"));
		double before = Boot.Player.GetGoldTicket();
		Tap(Up + "BtnDemolish");
		Tap(Box + "BtnYes");
		// Demolishing costs the system table's demolish gold; afterwards CheckSection reports true
		// for the slot and the saved floor/shop pref holds a section code of -1.
		Assert.Equal(before - MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetDemolishGold(), Boot.Player.GetGoldTicket());
		Assert.True(Boot.Player.CheckSection(0, 0));
		Assert.Contains("\"section_numcode\":-1", PlayerPrefs.GetString("floor/shop"));
		Tap(Floor0 + "Index01");
		Host.Wait(0.2f);
		Assert.True(Boot.Shown(Sec + "ScrollSection/11001__1"));   // offered again
	}

	[Fact]
	public void TappingTheMoneyGaugeCollectsTheFloorsFullMax()
	{
		Boot.NewSave();
		// The save's clock is an hour back, so the shop's gauge is full when the game opens.
		BootWithFloors(2, Util.GetNowUnixTimeDouble() - 3600, (0, 0, 11001, 0));
		Host.Wait(0.5f);
		double max = Row(11001, 1).section_def_max;
		Assert.Equal(N(max) + " / " + N(max), Boot.Label(Floor0 + "BtnSection/BtnMoney/LabelMoney"));

		double money = Boot.Player.GetTotalMoney();
		Tap(Floor0 + "BtnSection/BtnMoney");
		Assert.Equal(N(money + max), Boot.Label(Top + "Money/Label"));
		// The collected total is saved at once into the common/gameinit pref as its money field.
		Assert.Contains("\"money\":" + (money + max), PlayerPrefs.GetString("common/gameinit"));
		// The gauge drops to 0 after collecting.
		Assert.StartsWith("0 / ", Boot.Label(Floor0 + "BtnSection/BtnMoney/LabelMoney"));
	}

	[Fact]
	public void TooLittleCashOffersMarketingAndTooFewTicketsOfferTheShop()
	{
		Boot.NewSave();
		Boot.ToGamePastTutorial();
		HireAndOpenSlot();
		Tap(Sec + "ScrollSection/11002__1/BtnAdd");   // 180 of the 200
		double money = Boot.Player.GetTotalMoney();
		Tap(Floor0 + "Index03");
		Host.Wait(0.2f);
		Tap(Sec + "ScrollSection/11001__1/BtnAdd");   // 100 more than the 20 left
		Assert.Equal(MonoSingleton<Str>.instance.GetString("SYSTEM_NEEDCASH"), Boot.Label(Box + "LabelDesc"));
		Assert.Equal(MonoSingleton<Str>.instance.GetString("HQ_popup_upgrade_check_title"), Boot.Label(Box + "LabelTitle"));
		// A refused purchase spends nothing, and slot Index03 keeps the CheckSection result of an
		// empty slot.
		Assert.Equal(money, Boot.Player.GetTotalMoney());
		Assert.True(Boot.Player.CheckSection(0, 2));
		Tap(Box + "BtnOK");
		Tap(Sec + "BtnSection/BtnClose");

		// Passes the negative of the current count, leaving too few tickets to pay the instant
		// finish of the pending build.
		Boot.Player.SetGoldTicket(-Boot.Player.GetGoldTicket());
		Tap(Overlay);
		Tap(Con + "BtnInstant");
		Assert.Equal(MonoSingleton<Str>.instance.GetString("SYSTEM_NEEDGOLD"), Boot.Label(Box + "LabelDesc"));
		Assert.True(Boot.Shown(Box + "BtnShop"));
		// The build stays unfinished, so the shop remains inactive.
		Assert.False(Boot.Player.GetDataShopInfo(0, 0).isActive);
		Tap(Box + "BtnShop");
		// BtnShop in the message box opens the Shop popup.
		Assert.True(Boot.Shown("UI Root/UIPopup_S10_Shop(Clone)"));
	}

	[Fact]
	public void DragScrollsWithinTheLimitsAndPopupsStopTheCamera()
	{
		Boot.NewSave();
		Game game = BootWithFloors(4);
		// The game camera is fetched by type for its transform and its lower limit.
		ControlCameraGame cam = (ControlCameraGame)game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
		Transform tf = cam.transform;
		Host.Drag(0, -6000);   // finger up: against the top limit
		// The top limit sits at y = -1.
		Assert.Equal(-1f, tf.localPosition.y);
		Host.Drag(0, 6000);    // far past the last floor: against the lower limit
		float y = tf.localPosition.y;
		Assert.Equal(cam.GetMinPosY(), y);
		// With four floors the lower limit equals GetMinPosY and lies between -2.5 and -1.5.
		Assert.InRange(y, -2.5f, -1.5f);

		// While the Section popup is open, drags leave the camera where it is; after closing it,
		// dragging works again.
		Tap(Floor0 + "Index01");
		Host.Drag(0, -6000);
		Assert.Equal(y, tf.localPosition.y);
		Tap(Sec + "BtnSection/BtnClose");
		Host.Drag(0, -6000);
		Assert.Equal(-1f, tf.localPosition.y);
	}
}
