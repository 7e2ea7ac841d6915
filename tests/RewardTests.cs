/*
 * Tests the reward paths: achievement claims, marketing campaigns, ad and SNS buttons, the
 * purchase shop and idle cash. ToStore boots past the tutorial with four shops over two floors,
 * then runs any extra set-up, which can add to or overwrite those saves. Tap fails the test unless
 * the host reports a hit. AssertGold checks the player's gold, the top-bar label and the saved
 * GameInit together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrefData;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Jobs 9-14: achievements, marketing, rewarded ads, SNS rewards, the shop and idle earnings.
public class RewardTests
{
	const string Bottom = "UI Root/S_01_UIPanel/Anchor_Bottom/";
	const string Top = "UI Root/S_01_UIPanel/Anchor_Top/";
	const string Ach = "UI Root/UIPopup_S10_Achieve(Clone)/Anchor_Center/Window/";
	const string Mk = "UI Root/UIPopup_S10_Marketing(Clone)/Anchor_Center/Window/ScrollVewAchieve/Grid/";
	const string Shop = "UI Root/UIPopup_S10_Shop(Clone)/Anchor_Center/Window/";
	const string Box = "MsgBox(Clone)/Window/";

	static BasicDataManager Data { get { return MonoSingleton<WorldManager>.instance.m_DataManager; } }
	static double Gold() { return Boot.Player.GetGoldTicket(); }
	static double Money() { return Boot.Player.GetTotalMoney(); }
	static void Tap(string path) { Assert.StartsWith("tapped", Host.Tap(path)); }

	static void AssertGold(double gold)
	{
		Assert.Equal(gold, Gold());
		Assert.Equal(gold.ToString("N0"), Boot.Label(Top + "Gold/Label"));
		// The saved GameInit must already hold the new gold, not only the screen.
		Assert.Equal(gold, PrefManager.instance.prefLoad<GameInit>("", PlayerPrefs.GetString(PrefKey.GAME_INIT)).goldTicket);
	}

	static List<PrefMarketingInfo> SavedMarketing()
	{
		List<PrefMarketingInfo> list = new List<PrefMarketingInfo>();
		// Fills the list passed by ref with the saved campaign entries.
		PrefManager.instance.LoadPrefMarketing(ref list);
		return list;
	}

	// Past the tutorial at the given store level and gold, saved as the game writes it: floor 0 holds 11001 (grocery)
	// at slot 0 and 12001 (another department) at slot 1; floor 1 holds 11002 (grocery, two slots).
	static Game ToStore(int level, double gold, Action more = null)
	{
		return Boot.ToGame(() =>
		{
			PrefManager.instance.SaveTutSeq(19);
			PrefManager.instance.SavePrefGameInit(new GameInit { level = level, money = 1000, goldTicket = gold });
			Boot.SaveFloors(2, Util.GetNowUnixTimeDouble(), (0, 0, 11001, 0), (0, 1, 12001, 1), (1, 0, 11002, 0), (1, 1, 11002, 0));
			// Runs after the default saves above, so it can add to or overwrite them.
			more?.Invoke();
		});
	}

	[Fact]
	public void ClaimingAnAchievementPaysItsTicketsMovesToTheNextLevelThenCompletes()
	{
		Boot.NewSave();
		// The section-count progress is saved as the string 3, above level 1's need of 1, so the
		// red dot shows.
		ToStore(2, 50, () => PrefManager.instance.PrefSave(PrefKey.ACHIEVE_SECTION_COUNT, "3"));
		Assert.True(Boot.Shown(Bottom + "Btn03/RedDot"));
		Tap(Bottom + "Btn03");
		// Each row is named by its ACHIEVE_TYPE number, and its count label reads progress / need.
		string row = Ach + "ScrollVewAchieve/Grid/" + (int)ACHIEVE_TYPE.SECTION_COUNT + "/";
		Assert.Equal(" 3 / 1", Boot.Label(row + "L_Count"));

		Tap(row + "BtnSection/S_ItemBtnBack");
		// Claiming pays the tickets of code 1000001.
		AssertGold(50 + Data.m_AchieveTable.GetGoldTicket(1000001));
		Assert.Equal(" 2 / 2", Boot.Label(row + "L_Count"));   // level 2 counts past level 1's need
		Assert.Equal(Data.m_AchieveTable.GetGoldTicket(1000002).ToString(), Boot.Label(row + "BtnSection/L_ItemGemCount"));

		Tap(row + "BtnSection/S_ItemBtnBack");
		AssertGold(50 + Data.m_AchieveTable.GetGoldTicket(1000001) + Data.m_AchieveTable.GetGoldTicket(1000002));
		// After the last level the row reads COMPLETE and the red dot goes.
		Assert.Equal("COMPLETE", Boot.Label(row + "L_Count"));
		Assert.False(Boot.Shown(Bottom + "Btn03/RedDot"));
		List<PrefAchieveInfo> saved = new List<PrefAchieveInfo>();
		PrefManager.instance.LoadPrefAchieve(ref saved);
		Assert.Contains(saved, i => i.achieveIndex == 1000002 && i.isComplete);
	}

	[Fact]
	public void EachCampaignBoostsItsSectionsWithIconsUntilItsEndTimeAndAnExpiredOneIsDroppedAtStart()
	{
		Boot.NewSave();
		Game game = ToStore(3, 100);
		Player p = Boot.Player;
		var shops = new[] { (floor: 0, slot: 0, code: 11001), (floor: 0, slot: 1, code: 12001), (floor: 1, slot: 0, code: 11002) };
		// ppm reads the live total PPM of a saved shop. basePpm keeps each section's value from
		// before any campaign.
		Func<(int floor, int slot, int code), double> ppm = s => p.GetTotalPPM(s.floor, p.GetDataShopInfo(s.floor, s.slot));
		// Each shop object has a MarketingIcon child, which is expected to show while the shop is
		// boosted.
		Func<int, string> icon = code => Host.PathOf(game.GetSectionManager().GetShopObject(code)) + "/MarketingIcon";
		Dictionary<int, double> basePpm = shops.ToDictionary(s => s.code, s => ppm(s));
		// Campaign -> the sets of sections it may boost: one section, one floor, one department, all.
		var campaigns = new Dictionary<int, int[][]> {
			{ 4000001, new[] { new[] { 11001 }, new[] { 12001 }, new[] { 11002 } } },
			{ 4000002, new[] { new[] { 11001, 12001 }, new[] { 11002 } } },
			{ 4000003, new[] { new[] { 11001, 11002 }, new[] { 12001 } } },
			{ 4000004, new[] { new[] { 11001, 11002, 12001 } } } };
		double gold = 100;
		// No frame is stepped in between, so the satisfaction grade in the PPM stays the same.
		foreach (var c in campaigns)
		{
			Data.m_MarketingTable.GetData(c.Key, out MarketingData m);
			Tap(Bottom + "Btn04");
			Tap(Mk + c.Key + "/BtnSection/S_ItemBtnBack");
			// Keeps a running gold total: the campaign's price comes off before the check, so 100
			// minus a price of 5 leaves 95.
			AssertGold(gold -= m.marketing_purchase);
			List<PrefMarketingInfo> mine = SavedMarketing().FindAll(i => i.marketingIndex == c.Key);
			int[] boosted = mine.Select(i => i.marketingNumber).OrderBy(n => n).ToArray();
			// This campaign's saved entries, sorted by section code, must equal one of its allowed
			// sets.
			Assert.Contains(c.Value, set => set.SequenceEqual(boosted));
			// The end time is now plus the campaign's seconds, allowing for one second already
			// passed.
			Assert.All(mine, i => Assert.InRange(i.endTime - Util.GetNowUnixTimeInt(), m.marketing_second - 1, m.marketing_second));
			foreach (var s in shops.Where(s => boosted.Contains(s.code)))
			{
				// Compared with the PPM from before any campaign, so a section boosted again is
				// expected at the latest campaign's value alone. A value of 200 doubles it; the
				// check runs to 6 decimal places.
				Assert.Equal(basePpm[s.code] * m.marketing_value * 0.01, ppm(s), 6);
				Assert.True(Boot.Shown(icon(s.code)));
			}
		}

		// The next start, with 11001's campaign run out meanwhile.
		game = Boot.ToGame(() =>
		{
			List<PrefMarketingInfo> list = SavedMarketing();
			int i = list.FindIndex(info => info.marketingNumber == 11001);
			list[i] = new PrefMarketingInfo { marketingIndex = list[i].marketingIndex, marketingNumber = 11001, endTime = Util.GetNowUnixTimeInt() - 1 };
			PrefManager.instance.SavePrefMarketing(list);
		});
		// Start-up drops the expired entry, leaving exactly one entry each for 11002 and 12001.
		Assert.Equal(new[] { 11002, 12001 }, SavedMarketing().Select(i => i.marketingNumber).OrderBy(n => n));
		Assert.False(Boot.Shown(icon(11001)));
		Assert.True(Boot.Shown(icon(11002)) && Boot.Shown(icon(12001)));
	}

	[Fact]
	public void MarketingWithTooFewTicketsOffersTheShopAndBoostsNothing()
	{
		Boot.NewSave();
		ToStore(3, 4);
		Tap(Bottom + "Btn04");
		Tap(Mk + "4000001/BtnSection/S_ItemBtnBack");   // costs 5
		Assert.Equal(MonoSingleton<Str>.instance.GetString("SYSTEM_NEEDGOLD"), Boot.Label(Box + "LabelDesc"));
		AssertGold(4);
		// A refused campaign saves nothing and does not count toward the marketing achievement.
		Assert.Empty(SavedMarketing());
		Assert.Equal(0, PrefManager.instance.LoadPrefAchieveCount(ACHIEVE_TYPE.MARKET_COUNT));

		Tap(Box + "BtnShop");
		Assert.True(Boot.Shown(Shop + "ItemShop_1/BtnPurchase"));
	}

	[Fact]
	public void TheAchievePopupsTwoAdButtonsEachPayAGoldTicket()
	{
		Boot.NewSave();
		ToStore(2, 50);
		Tap(Bottom + "Btn03");
		Tap(Ach + "MarketSection/BtnMarket01");   // Unity Ads
		// The ad button pays ADS_REWARD_GOLD at once and shows the received box.
		AssertGold(50 + Define.ADS_REWARD_GOLD);
		Assert.Equal(MonoSingleton<Str>.instance.GetString("SYSTEM_RECEIVEDGOLD_1"), Boot.Label(Box + "LabelDesc"));
		Tap(Box + "BtnOK");
		Tap(Ach + "MarketSection/BtnMarket02");   // ironSource
		AssertGold(50 + 2 * Define.ADS_REWARD_GOLD);
	}

	[Fact]
	public void AnSnsButtonPaysFiveTicketsOnceAndTheSaveRemembersIt()
	{
		Boot.NewSave();
		ToStore(2, 50);
		Tap(Bottom + "Btn03");
		Tap(Ach + "MarketSection/BtnMarket05");   // Instagram
		AssertGold(50 + Define.SNS_REWARD_GOLD);
		Tap(Box + "BtnOK");
		// Once paid, the reward button hides.
		Assert.False(Boot.Shown(Ach + "MarketSection/BtnMarket05"));
		Tap(Ach + "MarketSection/BtnMarket05b");   // the paid-out button still opens the page
		AssertGold(50 + Define.SNS_REWARD_GOLD);
		// Preset to true so that reading false proves the saved flag was loaded. The claimed
		// network reads false, while the three unclaimed ones read true.
		PrefCheckSnsReward saved = new PrefCheckSnsReward { checkRewardInstagram = true };
		PrefManager.instance.LoadPrefCheckSnsReward(ref saved);
		Assert.False(saved.checkRewardInstagram);
		Assert.True(saved.checkRewardFacebook && saved.checkRewardTwitter && saved.checkRewardRateUs);
	}

	[Fact]
	public void TheShopListsSixProductsAndNeitherAnUnpaidNorAnUnverifiedPurchaseGrantsTickets()
	{
		Boot.NewSave();
		ToStore(1, 50);
		Tap(Bottom + "Btn05");
		for (int i = 1; i <= 6; i++)
		{
			Assert.Equal(Data.m_ShopTable.GetShopData(i).shop_quantity.ToString(), Boot.Label(Shop + "ItemShop_" + i + "/BtnPurchase/L_Num"));
			// The price labels come from IAPManager's product list, in the same order as the rows.
			Assert.Equal(IAPManager.m_List_Product[i - 1].metadata.localizedPriceString, Boot.Label(Shop + "ItemShop_" + i + "/BtnPurchase/L_Money"));
		}
		Tap(Shop + "ItemShop_1/BtnPurchase");
		// The purchase was not paid, so no tickets arrive.
		AssertGold(50);

		UnityPurchasing.testPaid = true;   // paid: ProcessPurchase runs, and the receipt check refuses it
		try { Tap(Shop + "ItemShop_6/BtnPurchase"); }
		finally { UnityPurchasing.testPaid = false; }
		AssertGold(50);

		Tap(Shop + "BtnSection/BtnClose");
		// The plus sign by the gold count opens the shop too.
		Tap(Top + "Gold/SpriteBtnPlus");
		Assert.True(Boot.Shown(Shop + "ItemShop_6/BtnPurchase"));
	}

	[Fact]
	public void IdleEarningsFromAnOlderSavedStartAreDoubledByTheAdAndPaidAgainAfterAPause()
	{
		Boot.NewSave();
		// Sets both the idle start and the last idle time to 1000 s ago.
		Action age = () => { int t = Util.GetNowUnixTimeInt() - 1000; PrefManager.instance.SavePrefIdleStartTime(t); PrefManager.instance.SavePrefLastIdleTime(t); };
		ToStore(3, 50, age);
		Func<int> total = () =>
		{
			// The box's second line ends with the idle cash and its fourth with the total.
			// NumberStyles.Number accepts thousands separators.
			string[] lines = Boot.Label(Box + "LabelDesc").Split('\n');
			int cash = int.Parse(lines[1].Split(' ').Last(), System.Globalization.NumberStyles.Number);
			// cash = PPM x SEC_GAIN_MONEY x (seconds away - IDLE_MIN_SECOND) x IDLE_CASH_PERCENT, a second or two late
			Func<int, int> cashFor = away => (int)(Boot.Player.GetAllIndexPPMnMK() * Define.SEC_GAIN_MONEY * (away - Define.IDLE_MIN_SECOND) * Define.IDLE_CASH_PERCENT);
			// The range from 1000 to 1003 s away allows for the time boot takes after age ran.
			Assert.InRange(cash, cashFor(1000), cashFor(1003));
			return int.Parse(lines[3].Split(' ').Last(), System.Globalization.NumberStyles.Number);
		};
		Assert.True(Boot.Shown(Box + "BtnAccept") && Boot.Shown(Box + "BtnDouble"));
		int first = total();
		double money = Money();
		Tap(Box + "BtnDouble");
		// The double button adds twice the offered total.
		Assert.Equal(money + 2 * first, Money());
		Tap(Box + "BtnOK");

		// After the ad, a pause whose saved start is old again offers the idle cash again.
		Host.Command("pause", s => { });
		age();
		Host.Command("resume", s => { });
		Assert.True(Boot.Shown(Box + "BtnAccept"));
		int second = total();
		money = Money();
		Tap(Box + "BtnAccept");
		// Accept pays the total once.
		Assert.Equal(money + second, Money());
		Assert.Equal(Money().ToString("N0"), Boot.Label(Top + "Money/Label"));
	}
}
