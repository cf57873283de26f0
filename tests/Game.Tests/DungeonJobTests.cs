using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class DungeonJobTests : GameTest
{
	readonly ITestOutputHelper m_Out;
	public DungeonJobTests(ITestOutputHelper o) { m_Out = o; }

	void BuyTickets()
	{
		Main.st_TicketMakerWindow.OpenWindow();
		Host.Click(6608);
		m_Out.WriteLine("tickets " + Main.st_UserData.m_RaidTicketController.GetValue());
	}

	void Run(Func<bool> done, string what, int n = 60)
	{
		for (int i = 0; i < n && !done(); ++i)
		{
			Host.Frames(60);
			Host.Command("tap");
			m_Out.WriteLine(what + " state " + Main.st_Stage.GetState() + " " + Main.st_Lobby.GetState() + " t=" + Main.st_UserData.m_RaidTicketController.GetValue());
		}
	}

	void Dump() { foreach (string s in Seen) if (!s.StartsWith("label 9502") && !s.StartsWith("label 9511") && !s.StartsWith("label 15616") && !s.StartsWith("label 11") && !s.StartsWith("label 126") && !s.StartsWith("label 128") && !s.StartsWith("label 4602") && !s.StartsWith("label 15344")) m_Out.WriteLine(s); }

	[Fact]
	public void ExploreInfinity()
	{
		try
		{
			EnterLobby("Delver");
			BuyTickets();
			Seen.Add("=== infinity");
			Host.Click(6189);
			m_Out.WriteLine("inf visible " + Main.st_InfinityDungeonWindow.m_isVisible);
			Host.Click(8357);
			m_Out.WriteLine("deck visible " + Main.st_DeckWindowManager.m_isVisible);
			Host.Click(14525);
			Host.Click(15002);
			Run(() => Main.st_InfinityDungeonResultWindow.m_isVisible, "inf");
			m_Out.WriteLine("result " + Main.st_InfinityDungeonResultWindow.m_isVisible + " dmg " + Main.st_InfinityDungeonWindow.m_InfinityDungeonBossData.m_TotalDmg);
		}
		finally { Dump(); }
	}

	[Fact]
	public void ExploreTower()
	{
		try
		{
			EnterLobby("Delver");
			Seen.Add("=== tower");
			Main.st_TestTowerWindow.OpenWindow();
			Host.Settle();
			m_Out.WriteLine("tower visible " + Main.st_TestTowerWindow.m_isVisible + " jewels " + Main.st_UserData.m_JewelController.GetValue());
			Host.Click(13907);
			m_Out.WriteLine("deck visible " + Main.st_DeckWindowManager.m_isVisible);
			Host.Click(14525);
			Host.Click(15002);
			Run(() => Main.st_Stage.GetState() == GAMEROOMSTATE.GAMEOVER, "tower");
			Seen.Add("=== escape");
			Host.Frames(200);
			m_Out.WriteLine("floor " + Main.st_TestTowerWindow.m_CurTestTowerFloor + " state " + Main.st_Stage.GetState());
			Host.Command("key escape");
			m_Out.WriteLine("revival " + Main.st_TestTowerRevivalWindow.m_isVisible);
			Host.Click(14206);
			Run(() => Main.st_TestTowerResultWindow.m_isVisible, "towerend");
			m_Out.WriteLine("result " + Main.st_TestTowerResultWindow.m_isVisible + " jewels " + Main.st_UserData.m_JewelController.GetValue());
		}
		finally { Dump(); }
	}

	[Fact]
	public void ExploreBridge()
	{
		try
		{
			EnterLobby("Delver");
			Seen.Add("=== bridge");
			Host.Click(6117);
			m_Out.WriteLine("bridge visible " + Main.st_LogbridgeWindow.m_isVisible);
			for (int i = 0; i < 4; ++i) Host.Command("tap");
			LogBridgeCharSlot slot = NGUI_IDManager.FindInID<LogBridgeCharSlot>(7120);
			slot.SendMessage("ClickBattleBtn");
			Host.Settle();
			m_Out.WriteLine("deck visible " + Main.st_DeckWindowManager.m_isVisible);
			Host.Click(14525);
			Run(() => Main.st_LogbridgeResultWindow.m_isVisible, "bridge", 1000);
			m_Out.WriteLine("result " + Main.st_LogbridgeResultWindow.m_isVisible);
		}
		finally { Dump(); }
	}

	[Fact]
	public void ExploreRaid()
	{
		try
		{
			EnterLobby("Delver");
			Seen.Add("=== raid");
			Host.Click(6113);
			m_Out.WriteLine("raid visible " + Main.st_DefenseTownWindow.m_isVisible);
		}
		finally { Dump(); }
	}
}
