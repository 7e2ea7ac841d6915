using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewGameReachesTheGameSceneWithTheStartingMoney()
	{
		Boot.NewSave();
		Boot.ToGame();
		SystemTable system = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable;
		Assert.Equal(Util.NumToCommaStr(system.GetFitstMoney()), Boot.Label("UI Root/S_01_UIPanel/Anchor_Top/Money/Label"));
		Assert.Equal(Util.NumToCommaStr(system.GetFirstGold()), Boot.Label("UI Root/S_01_UIPanel/Anchor_Top/Gold/Label"));
	}
}
