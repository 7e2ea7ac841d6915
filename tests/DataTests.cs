/*
 * Checks the CSV-backed data tables. One test writes a tiny shop CSV into the build's Resources
 * folder and parses it directly. The other boots to the title while collecting error logs, then
 * looks up in each loaded table the keys the game relies on.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void CsvParserTakesTheHeaderSkipsShortRowsAndStripsCarriageReturns()
	{
		Engine.Reset();
		string dir = Path.Combine(System.AppContext.BaseDirectory, "Resources", "[Csv]");
		// The header names three columns, but the row 2,10002 has only two fields. Each line ends
		// in \r\n, so the \r must be stripped for 30 to parse as a number.
		File.WriteAllText(Path.Combine(dir, "test_shop.csv"), "no,id,shop_quantity\r\n1,10001,30\r\n2,10002\r\n");
		ShopTable table = new ShopTable("[Csv]/test_shop.csv");
		Assert.Equal(30, table.GetShopData(1).shop_quantity);
		// Row 2 was dropped, so looking up no 2 yields data whose no is 0.
		Assert.Equal(0, table.GetShopData(2).no);
	}

	[Fact]
	public void EveryShippedTableLoadsAndTheLookedUpKeysResolve()
	{
		List<string> errors = new List<string>();
		Application.LogCallback onLog = (text, stack, type) =>
		{
			// && binds tighter than ||, so this records every message that is neither a plain log
			// nor a warning. It also records any message that mentions ParseData, whatever its
			// type.
			if (type != LogType.Log && type != LogType.Warning || text.Contains("ParseData")) errors.Add(text);
		};
		Application.logMessageReceived += onLog;
		try
		{
			Boot.NewSave();
			Boot.ToTitle();
		}
		finally { Application.logMessageReceived -= onLog; }
		Assert.Empty(errors);
		Assert.Equal("Tap to start", Str.instance.GetString("SYSTEM_START"));
		Str.instance.m_TextTable = new TextSectionTable("[Csv]/t_str_system_0_System.csv");
		Str.instance.InitAddStringList();   // ids that are already there keep their first text
		Assert.Equal("Tap to start", Str.instance.GetString("SYSTEM_START"));

		BasicDataManager data = MonoSingleton<WorldManager>.instance.m_DataManager;
		Assert.True(data.m_EmployeeTable.GetData(10000000, out _));
		Assert.True(data.m_EmployeeTable.GetData(10511000, out _));
		for (int duty = 0; duty <= 17; duty++) Assert.True(data.m_DutyTable.GetData((EMPLOYEE_TYPE)duty, out _), "duty " + duty);
		Assert.True(data.m_DepartmentTable.GetData(0, out _));
		for (int dept = 10; dept <= 21; dept++) Assert.True(data.m_DepartmentTable.GetData(dept, out _), "department " + dept);
		for (int type = 0; type <= (int)ACHIEVE_TYPE.STAR_SECTION_COUNT; type++)
		{
			// The first level of each achievement type has code 1,000,000 + type × 1,000 + 1, so
			// type 2 gives 1002001. Its next code must resolve as well.
			Assert.True(data.m_AchieveTable.GetData(1000000 + type * 1000 + 1, out AchieveData first), "achievement " + type);
			Assert.True(data.m_AchieveTable.GetData(first.achievement_next_code, out _), "next achievement " + type);
		}
		Assert.True(data.m_MarketingTable.GetData(5000001, out _));
		int[] quantities = { 30, 50, 110, 345, 600, 1250 };
		for (int no = 1; no <= 6; no++) Assert.Equal(quantities[no - 1], data.m_ShopTable.GetShopData(no).shop_quantity);
		for (int people = 0; people <= 17; people++) Assert.True(data.m_CustomerTable.GetData(people, out _), "customer " + people);
		for (int tip = 0; tip <= 9; tip++) Assert.True(data.m_TipboxTable.GetData(tip, out _), "tip " + tip);
	}
}
