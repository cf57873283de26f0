using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class AzitJobTests : GameTest
{
	const int LobbyClanButton = 6119, CreateButton = 5541, CreateNameInput = 6301, CreateOkButton = 6302;
	readonly ITestOutputHelper m_Out;
	public AzitJobTests(ITestOutputHelper o) { m_Out = o; }

	void Dump() { foreach (string s in Seen) m_Out.WriteLine(s); Seen.Clear(); }

	void Open(MonoBehaviour window)
	{
		window.gameObject.SendMessage("OpenWindow", null, SendMessageOptions.RequireReceiver);
		Host.Settle();
	}

	[Fact]
	public void ExploreServer()
	{
		EnterLobby("Master");
		Host.Click(LobbyClanButton);
		Host.Click(CreateButton);
		Host.Type(CreateNameInput, "Lions");
		Host.Click(CreateOkButton);
		Main.st_ClanWindow.gameObject.SendMessage("CloseWindow", null, SendMessageOptions.RequireReceiver);
		Host.Settle();
		Seen.Clear();
		m_Out.WriteLine("clan " + Main.st_UserData.m_UserInfo.m_iClanIdx + " jewel " + Main.st_UserData.m_JewelController.GetValue());
		Open(Main.st_ServerBattleMapWindow);
		Dump();
		NGUI_IDManager.FindInID<ServerBattleIcon>(11520).gameObject.SendMessage("ClickBtn", null, SendMessageOptions.RequireReceiver);
		Host.Settle();
		Dump();
		Host.Click(11416);
		Dump();
		m_Out.WriteLine("jewel " + Main.st_UserData.m_JewelController.GetValue());
		Host.Click(11414);
		Dump();
		Host.Click(14525);
		Dump();
		for (int i = 0; i < 60 && !Main.st_ServerBattleResultWindow.m_isVisible; ++i) { Host.Frames(60); }
		Dump();
		m_Out.WriteLine("state " + Main.st_Stage.GetState() + " result " + Main.st_ServerBattleResultWindow.m_isVisible);
		Host.Click(17501);
		Dump();
		m_Out.WriteLine("lobby " + Main.st_Lobby.GetState() + " info " + Main.st_ServerBattleInfoWindow.m_isVisible + " cnt " + Main.st_UserData.m_UserInfo.m_iStageStartCnt);
	}

	void MakeClan()
	{
		Host.Click(LobbyClanButton);
		Host.Click(CreateButton);
		Host.Type(CreateNameInput, "Lions");
		Host.Click(CreateOkButton);
		Main.st_ClanWindow.gameObject.SendMessage("CloseWindow", null, SendMessageOptions.RequireReceiver);
		Host.Settle();
		Seen.Clear();
	}

	[Fact]
	public void Explore5()
	{
		EnterLobby("Master");
		MakeClan();
		Open(Main.st_Server5WinBattleMapWindow);
		Dump();
		NGUI_IDManager.FindInID<Server5WinBattleIcon>(12611).gameObject.SendMessage("ClickBtn", null, SendMessageOptions.RequireReceiver);
		Host.Settle();
		Dump();
		Host.Click(12816);
		Dump();
		m_Out.WriteLine("jewel " + Main.st_UserData.m_JewelController.GetValue());
		Host.Click(12814);
		Dump();
		Host.Click(14525);
		Dump();
		for (int i = 0; i < 60 && !Main.st_Server5WinBattleResultWindow.m_isVisible; ++i) { Host.Frames(60); }
		Dump();
		m_Out.WriteLine("state " + Main.st_Stage.GetState() + " result " + Main.st_Server5WinBattleResultWindow.m_isVisible);
		Host.Click(17521);
		Dump();
		m_Out.WriteLine("lobby " + Main.st_Lobby.GetState() + " info " + Main.st_Server5WinBattleInfoWindow.m_isVisible + " cnt " + Main.st_UserData.m_UserInfo.m_iStageStartCnt);
	}

	[Fact]
	public void ExplorePrivate()
	{
		EnterLobby("Master");
		MakeClan();
		Open(Main.st_PrivateAzitMapWindow);
		Dump();
		Host.Click(17582);
		Dump();
		Host.Click(17562);
		Dump();
		Host.Click(14525);
		Dump();
		for (int i = 0; i < 60 && Main.st_Lobby.GetState() != LOBBYSTATE.LOBBY; ++i) { Host.Frames(60); }
		Dump();
		m_Out.WriteLine("lobby " + Main.st_Lobby.GetState() + " cnt " + Main.st_UserData.m_UserInfo.m_iStageStartCnt + " gold " + Main.st_UserData.m_GoldController.GetValue());
	}

	[Fact]
	public void ExplorePvP()
	{
		EnterLobby("Master");
		Host.Click(6116);
		Dump();
		m_Out.WriteLine("pvp " + Main.st_PvPWindow.m_isVisible);
		NGUI_IDManager.FindInID<NewPVPCharSlot>(17210).gameObject.SendMessage("ClickBattleBtn", null, SendMessageOptions.RequireReceiver);
		Host.Settle();
		Dump();
		Host.Click(14525);
		Dump();
		for (int i = 0; i < 60 && Main.st_Lobby.GetState() != LOBBYSTATE.LOBBY; ++i) { Host.Frames(60); }
		Dump();
		m_Out.WriteLine("lobby " + Main.st_Lobby.GetState() + " cnt " + Main.st_UserData.m_UserInfo.m_iStageStartCnt + " gold " + Main.st_UserData.m_GoldController.GetValue() + " pvp " + Main.st_PvPWindow.m_isVisible);
	}

	[Fact]
	public void Explore()
	{
		EnterLobby("Master");
		Host.Click(LobbyClanButton);
		Host.Click(CreateButton);
		Host.Type(CreateNameInput, "Lions");
		Host.Click(CreateOkButton);
		Seen.Clear();
		Main.st_ClanWindow.gameObject.SendMessage("CloseWindow", null, SendMessageOptions.RequireReceiver);
		Host.Settle();
		m_Out.WriteLine("clan " + Main.st_UserData.m_UserInfo.m_iClanIdx + " gold " + Main.st_UserData.m_GoldController.GetValue());
		Open(Main.st_AzitMapWindow);
		Dump();
		AzitIcon icon = NGUI_IDManager.FindInID<AzitIcon>(9520);
		icon.gameObject.SendMessage("ClickBtn", null, SendMessageOptions.RequireReceiver);
		Host.Settle();
		Dump();
		Host.Click((int)NGUI_IDManager.UIID.Azit_RegBtn);
		Dump();
		m_Out.WriteLine("gold " + Main.st_UserData.m_GoldController.GetValue());
		Host.Click((int)NGUI_IDManager.UIID.Azit_AttackBtn);
		Dump();
		Host.Click(14525);
		Dump();
		for (int i = 0; i < 60 && Main.st_Lobby.GetState() != LOBBYSTATE.LOBBY && !Main.st_AzitResultWindow.m_isVisible; ++i) { Host.Frames(60); }
		Dump();
		m_Out.WriteLine("state " + Main.st_Stage.GetState() + " result " + Main.st_AzitResultWindow.m_isVisible + " gold " + Main.st_UserData.m_GoldController.GetValue());
		Host.Click((int)UI_OBJ_LIST.AR_OK_BUTTON);
		Dump();
		m_Out.WriteLine("lobby " + Main.st_Lobby.GetState() + " info " + Main.st_AzitInfoWindow.m_isVisible + " mail " + Main.st_MailBoxWindow.m_isVisible);
	}
}
