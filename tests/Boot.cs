// Boots the game for a test as the host does: an empty engine, its own PlayerPrefs folder, the scene table and
// the frame step, without sleeping.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Boot
{
	/// A new PlayerPrefs folder for this test.
	public static string NewSave()
	{
		string old = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		if (old != null && old.Contains("game-test-") && Directory.Exists(old)) Directory.Delete(old, true);
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		return dir;
	}

	/// Load AppInit and step until the title is ready.
	public static void ToTitle(Action setUp = null)
	{
		Host.Start(setUp);
		Assert.True(Host.StepUntil(() => UnityEngine.Object.FindObjectOfType<Title>() is Title t && t.GetSceneReady(), 30f), "title not ready");
	}

	/// Boot to the Game scene: tap the title, step until Game.InitScene has run.
	public static Game ToGame(Action setUp = null)
	{
		ToTitle(setUp);
		Host.Tap("UI Root/SpriteTitle");
		Game game = null;
		Assert.True(Host.StepUntil(() => (game = UnityEngine.Object.FindObjectOfType<Game>()) != null && game.GetSectionManager() != null, 30f), "game not ready");
		Host.Step();
		return game;
	}

	/// Boot past the tutorial, from a saved tut/seq of 19 that the game itself writes.
	public static Game ToGamePastTutorial()
	{
		return ToGame(() => PrefData.PrefManager.instance.SaveTutSeq(19));
	}

	/// Saves floors the way the game does: each entry opens one slot (floor, slot, section code, the section's first
	/// slot) at the given Unix time; every other slot is empty.
	public static void SaveFloors(int floors, double time, params (int floor, int slot, int code, int start)[] shops)
	{
		List<PrefFloorShop> list = new List<PrefFloorShop>();
		for (int f = 0; f < floors; f++)
		{
			PrefShopInfo[] slots = new PrefShopInfo[5];
			for (int i = 0; i < slots.Length; i++) slots[i] = new PrefShopInfo { section_numcode = -1, startIndex = -1 };
			foreach (var s in shops)
				if (s.floor == f) slots[s.slot] = new PrefShopInfo { section_numcode = s.code, sectionLevel = 1, startIndex = s.start, time = time, isActive = true };
			list.Add(new PrefFloorShop { m_DataShopInfo = slots });
		}
		PrefData.PrefManager.instance.SavePrefFloorShop(list);
	}

	public static Player Player { get { return MonoSingleton<WorldManager>.instance.m_Player; } }

	public static bool Shown(string path) { return Host.Lookup(path)?.activeInHierarchy ?? false; }

	public static string Label(string path)
	{
		GameObject go = Host.Lookup(path);
		Assert.True(go != null, "no object at " + path);
		return go.GetComponent<UILabel>().text;
	}
}
