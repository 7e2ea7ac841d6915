// Jobs 7 and 8: the Staff popup (applicants, hiring, refresh, staff detail, contract expiry) and assigning sales
// staff to a floor's staff slot.
using System.Collections.Generic;
using PrefData;
using UnityEngine;
using Xunit;

public class StaffTests
{
	/// <summary>
	/// Paths of the top bar labels, the Staff popup and its tabs, the staff detail popup, the
	/// message box and the Sales popup; USED_CARD and FREE_CARD address cards in the grids of
	/// assigned and unassigned sales staff.
	/// </summary>
	const string MONEY = "UI Root/S_01_UIPanel/Anchor_Top/Money/Label";
	const string GOLD = "UI Root/S_01_UIPanel/Anchor_Top/Gold/Label";
	const string STAFF = "UI Root/UIPopup_S10_Staff(Clone)/Anchor_Center/Window/";
	const string APP = STAFF + "ScrollSection/ScrollAppView/Grid/";
	const string USED_CARD = STAFF + "ScrollSection/Sales/ScrollUsedSaleView/Grid/ItemSales(Clone)";
	const string FREE_CARD = STAFF + "ScrollSection/Sales/ScrollSaleView/Grid/ItemSales(Clone)";
	const string DESC = "UI Root/UIPopup_S60_StaffDesc(Clone)/Anchor_Center/";
	const string MSG = "MsgBox(Clone)/Window/";
	const string SALES_POPUP = "UI Root/UIPopup_S10_Sales(Clone)/Anchor_Center/Window/";
	const string SLOT0 = "UI Root/S_01_Panel/0000/BtnSection/BtnSaleStaff";
	/// <summary>
	/// Employee code of the sales staff member that Start saves and the drawn applicant tests look
	/// for.
	/// </summary>
	const int SALES_STAFF = 20100000;

	/// <summary>
	/// Returns the row GetData writes for the code; the tests read names, duty text, prices and
	/// bonus value from it.
	/// </summary>
	static EmployeeData Employee(int code)
	{
		MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(code, out EmployeeData data);
		return data;
	}

	/// Past the tutorial, with an open Fresh Produce shop (11001) on floor 0. With staffStart set, count sales staff
	/// members hired at that Unix time, on floor 0's first slot when onFloor (with a count of 1). A gold count replaces
	/// the new game's.
	static Game Start(int? staffStart = null, bool onFloor = true, double gold = -1, int level = 1, int count = 1)
	{
		Boot.NewSave();
		return Boot.ToGame(() =>
		{
			PrefManager pm = PrefManager.instance;
			pm.SaveTutSeq(19);
			Boot.SaveFloors(2, Util.GetNowUnixTimeInt(), (0, 0, 11001, 0));
			// GameInit is replaced only when gold is given, with money set to 200 and the given
			// level; otherwise the new game's values stay.
			if (gold >= 0) pm.SavePrefGameInit(new GameInit { level = level, money = 200, goldTicket = gold });
			if (staffStart == null) return;
			// The same PrefStaff value is repeated count times, so every saved member shares code,
			// hire time and flags.
			PrefStaff staff = new PrefStaff { staffCodes = SALES_STAFF, time = staffStart.Value, isUsed = onFloor, isActive = true };
			pm.SavePrefDataStaff(new List<PrefStaff>(System.Linq.Enumerable.Repeat(staff, count)));
			// Code -1 marks an empty staff slot: floor 0 gets the member in the first of four
			// slots and the rest empty.
			PrefStaff none = new PrefStaff { staffCodes = -1 };
			if (onFloor) pm.SavePrefFloorStaff(new List<PrefFloorStaff> { new PrefFloorStaff { m_DataStaffs = new[] { staff, none, none, none } } });
		});
	}

	/// <summary>
	/// Demands the exact reply "tapped &lt;path&gt;" and waits half a second so popups can open
	/// before the next lookup.
	/// </summary>
	static void Tap(string path)
	{
		Assert.Equal("tapped " + path, Host.Tap(path));
		Host.Wait(0.5f);
	}

	/// The shown applicant card of an employee code (cards are named "<unix time>__<code>").
	static string Card(int code)
	{
		// Inactive children are skipped, so a card that is not shown does not count; null means no
		// shown card has the code, which the tests treat as not drawn.
		Transform grid = Host.Lookup(APP).transform;
		for (int i = 0; i < grid.childCount; i++)
		{
			GameObject go = grid.GetChild(i).gameObject;
			if (go.activeInHierarchy && go.name.EndsWith("__" + code)) return APP + go.name;
		}
		return null;
	}

	static PrefStaff SavedSales()
	{
		// Asserts the saved list holds exactly one member and copies its fields into a PrefStaff
		// for comparison.
		List<DataStaff> list = new List<DataStaff>();
		PrefManager.instance.LoadPrefDataStaff(ref list);
		Assert.Single(list);
		return new PrefStaff { staffCodes = list[0].GetStaffCode(), time = list[0].GetTime(), isUsed = list[0].GetUsed(), isActive = list[0].GetActive() };
	}

	static PrefStaff SavedSlot0()
	{
		// Reads floor 0's first staff slot; a save with no floor staff makes the index throw.
		List<PrefFloorStaff> floors = new List<PrefFloorStaff>();
		PrefManager.instance.LoadPrefFloorStaff(ref floors);
		return floors[0].m_DataStaffs[0];
	}


	[Fact]
	public void HiringTheFixedApplicantFillsItsHqPostForGold()
	{
		Boot.NewSave();
		Boot.ToGamePastTutorial();
		Tap("UI Root/S_01_UIPanel/Anchor_Bottom/Btn02");
		EmployeeData grocery = Employee(10511000);
		// Card 0000 holds the fixed grocery applicant, whose duty text is compared.
		Assert.Equal(grocery.employee_str_duty, Boot.Label(APP + "0000/L_Desc01"));

		Tap(APP + "0000/BtnGold");
		// Gold falls from the 50 this test expects at start by the applicant's gold price.
		Assert.Equal((50 - grocery.employee_price_gold).ToString(), Boot.Label(GOLD));
		Tap(STAFF + "TapSection/HQ");
		// HQ slot 01 keeps employee 10000000, slot 02 gains the hire, and the saved HQ list holds
		// both codes in that order.
		Assert.Equal(Employee(10000000).employee_str_firstname, Boot.Label(STAFF + "ScrollSection/ScrollHQView/Grid/01/L_Name"));
		Assert.Equal(grocery.employee_str_firstname, Boot.Label(STAFF + "ScrollSection/ScrollHQView/Grid/02/L_Name"));
		List<int> saved = new List<int>();
		PrefManager.instance.LoadPrefDataHQ(ref saved);
		Assert.Equal(new[] { 10000000, 10511000 }, saved);
	}

	[Fact]
	public void DrawnSalesApplicantIsHiredForCashOnAOneDayContract()
	{
		Start();
		Tap("UI Root/S_01_UIPanel/Anchor_Bottom/Btn02");
		// One free slot is filled each bs_emp_apl_time, from three candidates for the two slots beside the fixed one.
		Assert.True(Host.StepUntil(() => Card(SALES_STAFF) != null || Card(10512000) != null && Card(10800000) != null, 30f), "no applicant drawn");
		// At most ten refreshes look for the sales applicant; if it never appears, Card returns
		// null and the following lines fail.
		for (int i = 0; i < 10 && Card(SALES_STAFF) == null; i++) Tap(STAFF + "App/BtnFresh");
		// A newly drawn card's time label reads exactly five minutes.
		Assert.Equal("00:05:00", Boot.Label(Card(SALES_STAFF) + "/L_Time"));

		Tap(Card(SALES_STAFF) + "/BtnCash");
		// Cash falls from 200 by the employee's cash price.
		Assert.Equal((200 - Employee(SALES_STAFF).employee_price_cash).ToString(), Boot.Label(MONEY));
		Tap(STAFF + "TapSection/SALES");
		// The contract label shows eight hours, or 07:59:50 to 07:59:59 once a few seconds have
		// passed.
		Assert.Matches("^(08:00:00|07:59:5[0-9])$", Boot.Label(FREE_CARD + "/L_Time"));
		PrefStaff saved = SavedSales();
		Assert.Equal(SALES_STAFF, saved.staffCodes);
		Assert.True(saved.isActive);
		// The saved hire time lies within five seconds of now.
		Assert.InRange(Util.GetNowUnixTimeInt() - saved.time, 0, 5);
	}

	[Fact]
	public void RefreshRedrawsEveryApplicantSlotForGold()
	{
		Start();
		Tap("UI Root/S_01_UIPanel/Anchor_Bottom/Btn02");
		// None of the three random candidates is shown before a refresh.
		Assert.Null(Card(SALES_STAFF) ?? Card(10512000) ?? Card(10800000));

		Tap(STAFF + "App/BtnFresh");
		// One refresh costs Define.REFRESH_GOLD_TICKET out of 50.
		Assert.Equal((50 - Define.REFRESH_GOLD_TICKET).ToString(), Boot.Label(GOLD));
		int drawn = (Card(SALES_STAFF) != null ? 1 : 0) + (Card(10512000) != null ? 1 : 0) + (Card(10800000) != null ? 1 : 0);
		// Exactly two of the three candidates are drawn, one for each free slot, while the fixed
		// applicant's card stays.
		Assert.Equal(2, drawn);
		Assert.True(Boot.Shown(APP + "0000/BtnGold"));
	}

	[Fact]
	public void FireAsksThenRemovesTheStaffFromTheListAndTheFloor()
	{
		Start(Util.GetNowUnixTimeInt());
		Tap("UI Root/S_01_UIPanel/Anchor_Bottom/Btn02");
		Tap(STAFF + "TapSection/SALES");
		Tap(USED_CARD);
		Tap(DESC + "Window/BtnFire");
		// BtnFire only asks: the member is still in floor 0's slot until the message box is
		// confirmed.
		Assert.Equal(SALES_STAFF, SavedSlot0().staffCodes);

		Tap(MSG + "BtnYes");
		List<DataStaff> left = new List<DataStaff>();
		PrefManager.instance.LoadPrefDataStaff(ref left);
		Assert.Empty(left);
		// Confirming empties the saved list, resets the slot code to -1, hides the card and shows
		// the plus icon on the slot button.
		Assert.Equal(-1, SavedSlot0().staffCodes);
		Assert.False(Boot.Shown(USED_CARD));
		Assert.Equal("03_Plus", Host.Lookup(SLOT0 + "/SpriteIcon").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void ExtendAddsADayForCashAndLifetimeMakesTheContractPermanentForGold()
	{
		// Hired 1000 s ago, so extending moves the saved time to that start plus one day.
		int start = Util.GetNowUnixTimeInt() - 1000;
		Start(start);
		EmployeeData staff = Employee(SALES_STAFF);
		Tap("UI Root/S_01_UIPanel/Anchor_Bottom/Btn02");
		Tap(STAFF + "TapSection/SALES");
		Tap(USED_CARD);
		// The extend price is the employee's cash price with thousands separators.
		Assert.Equal(staff.employee_price_cash.ToString("#,##0"), Boot.Label(DESC + "Window/BtnExtend/L_Gold"));

		// The staff member's auto-collect may add cash between frames, so the price is checked across the tap.
		double money = Boot.Player.GetTotalMoney();
		// Host.Tap is called directly, without Tap's half-second wait, so the balance is read
		// before any further frames run.
		Host.Tap(DESC + "Window/BtnExtend");
		Assert.Equal(money - staff.employee_price_cash, Boot.Player.GetTotalMoney());
		Assert.Equal(Util.NumToCommaStr(money - staff.employee_price_cash), Boot.Label(MONEY));
		Host.Wait(0.5f);
		// Both the staff list and the floor slot receive the extended time.
		Assert.Equal(start + Define.ONEDAY_SECOND, SavedSales().time);
		Assert.Equal(start + Define.ONEDAY_SECOND, SavedSlot0().time);

		Tap(USED_CARD);
		Tap(DESC + "Window/BtnLifeTime");
		Assert.Equal((50 - staff.employee_price_gold).ToString(), Boot.Label(GOLD));
		// A lifetime contract is saved as time -1 in both places and the slot label shows "∞"; the
		// detail popup then hides both buttons.
		Assert.Equal(-1, SavedSales().time);
		Assert.Equal(-1, SavedSlot0().time);
		Assert.Equal("∞", Boot.Label(SLOT0 + "/btnLabel"));
		Tap(USED_CARD);
		Assert.False(Boot.Shown(DESC + "Window/BtnLifeTime"));
		Assert.False(Boot.Shown(DESC + "Window/BtnExtend"));
	}

	[Fact]
	public void ARunOutContractExpiresAndTheFloorLosesItsBonus()
	{
		// Hired one day and ten seconds ago, so the contract has run out when the game loads.
		Start(Util.GetNowUnixTimeInt() - Define.ONEDAY_SECOND - 10);
		Host.Step(3);
		Assert.False(SavedSales().isActive);
		Assert.False(SavedSlot0().isActive);
		// Expiry clears the floor's staff PPM bonus and enables the expire sprite on the slot
		// button.
		Assert.Equal(0, Boot.Player.GetAddTotalStaffPPM(0, 0));
		Assert.True(Host.Lookup(SLOT0 + "/SpriteExpire").GetComponent<UISprite>().enabled);

		Tap("UI Root/S_01_UIPanel/Anchor_Bottom/Btn02");
		Tap(STAFF + "TapSection/SALES");
		Tap(USED_CARD);
		// The expired member's detail popup still offers an extension, labelled "+8H".
		Assert.Equal("+8H", Boot.Label(DESC + "Window/BtnExtend/L_Time"));
	}

	[Fact]
	public void TheSlotListsEveryFreeStaffAssigningOneRaisesItsPpmAndWithNoOneFreeLeadsToHiring()
	{
		// The member is saved but not placed, so floor 0 starts with no staff bonus.
		Start(Util.GetNowUnixTimeInt(), onFloor: false);
		Assert.Equal(0, Boot.Player.GetAddTotalStaffPPM(0, 0));
		Tap(SLOT0);
		Assert.Equal(Employee(SALES_STAFF).employee_str_firstname, Boot.Label(SALES_POPUP + "ScrollSection/ScrollSaleView/Grid/ItemSalesStaff(Clone)/L_Name"));

		Tap(SALES_POPUP + "ScrollSection/ScrollSaleView/Grid/ItemSalesStaff(Clone)");
		// Assigning sets the slot icon to the sprite named after the employee code.
		Assert.Equal(SALES_STAFF.ToString(), Host.Lookup(SLOT0 + "/SpriteIcon").GetComponent<UISprite>().spriteName);
		double basePpm = MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionLevelTable.GetSectionType(11001, 1).section_def_ppm;
		// Added PPM is the section's level-1 base PPM times employee_value percent, compared to
		// three decimal places; a base of 10 with a value of 20 gives 2.
		Assert.Equal(basePpm * Employee(SALES_STAFF).employee_value / 100, Boot.Player.GetAddTotalStaffPPM(0, 0), 3);
		// Both the slot and the staff list save the member as used.
		Assert.True(SavedSlot0().isUsed);
		Assert.True(SavedSales().isUsed);

		// The only member now sits on floor 0, so floor 1's slot has no one to list and shows
		// BtnEmployee, which opens the Staff popup.
		Tap("UI Root/S_01_Panel/0001/BtnSection/BtnSaleStaff");
		Assert.True(Boot.Shown(SALES_POPUP + "Back/BtnEmployee"));
		Tap(SALES_POPUP + "Back/BtnEmployee");
		Assert.True(Boot.Shown(STAFF + "App/BtnFresh"));

		// More free staff than the list's pool of 20 are all listed.
		Start(Util.GetNowUnixTimeInt(), onFloor: false, count: 22);
		Tap(SLOT0);
		Host.Wait(1f);   // a card a frame
		Transform grid = Host.Lookup(SALES_POPUP + "ScrollSection/ScrollSaleView/Grid").transform;
		int shown = 0;
		// Only active cards are counted, so pooled cards left inactive do not add to the total.
		for (int i = 0; i < grid.childCount; i++) if (grid.GetChild(i).gameObject.activeSelf) shown++;
		Assert.Equal(22, shown);
	}

	[Fact]
	public void TooFewGoldTicketsOfferTheShopAndHireNoOne()
	{
		// Five gold tickets, fewer than the fixed applicant's price as the test expects.
		Start(gold: 5);
		Tap("UI Root/S_01_UIPanel/Anchor_Bottom/Btn02");
		Tap(APP + "0000/BtnGold");
		Assert.Equal(MonoSingleton<Str>.instance.GetString("SYSTEM_NEEDGOLD"), Boot.Label(MSG + "LabelDesc"));
		Assert.True(Boot.Shown(MSG + "BtnShop"));
		Assert.Equal("5", Boot.Label(GOLD));
		// Nothing changes: gold stays 5, the card stays and the HQ list lacks the code.
		Assert.True(Boot.Shown(APP + "0000/BtnGold"));
		List<int> saved = new List<int>();
		PrefManager.instance.LoadPrefDataHQ(ref saved);
		Assert.DoesNotContain(10511000, saved);
	}

	[Fact]
	public void ASecondHireForAFilledHqPostAsksFirstThenReplacesTheFirst()
	{
		// Level 2 and 500 gold; after the fixed applicant is hired, up to thirty refreshes look
		// for applicant 10511001.
		Start(gold: 500, level: 2);
		Tap("UI Root/S_01_UIPanel/Anchor_Bottom/Btn02");
		Tap(APP + "0000/BtnGold");
		for (int i = 0; i < 30 && Card(10511001) == null; i++) Tap(STAFF + "App/BtnFresh");
		Tap(Card(10511001) + "/BtnGold");
		// Hiring it while 10511000 holds the post asks first; confirming swaps the codes in the
		// saved HQ list.
		Assert.Equal(MonoSingleton<Str>.instance.GetString("STAFF_card_popup_5_check"), Boot.Label(MSG + "LabelDesc"));
		Tap(MSG + "BtnYes");
		List<int> saved = new List<int>();
		PrefManager.instance.LoadPrefDataHQ(ref saved);
		Assert.Contains(10511001, saved);
		Assert.DoesNotContain(10511000, saved);
	}
}
