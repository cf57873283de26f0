using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class QuestJobTests : GameTest
{
	readonly ITestOutputHelper m_Out;
	public QuestJobTests(ITestOutputHelper o) { m_Out = o; }
	void Dump(string what) { m_Out.WriteLine("--- " + what); foreach (string s in Seen) m_Out.WriteLine(s); Seen.Clear(); }

	[Fact]
	public void ExploreNotes()
	{
		EnterLobby("Alice");
		Seen.Clear();
		NGUI_IDManager.FindInID<LobbyCharSlot>(6170).SendMessage("ClickShowInfo");
		Host.Settle();
		Dump("card");
		NGUI_IDManager.FindInID<CharCardInfoSlot>(9401).SendMessage("ClickCharNoticeBtn");
		Host.Settle();
		Dump("notes");
		Host.Type(17424, "great hero");
		Host.Click(17425);
		Dump("written");
		UIReuseGrid grid = NGUI_IDManager.FindInID<UIReuseGrid>(17423);
		m_Out.WriteLine("rows " + grid.CacheObjList.Count(g => g.activeSelf) + " data " + Main.st_CharNoticeWindow.m_CharNoticeDataList.Count);
		CharNoticeLine line = grid.CacheObjList[0].GetComponent<CharNoticeLine>();
		line.SendMessage("ClickLikeBtn");
		Host.Settle();
		Dump("liked");
		line.SendMessage("ClickLikeBtn");
		Host.Settle();
		Dump("liked again");
		Host.Click(17421);
		Host.Click(6103);
		Dump("inn");
		Host.Click(9841);
		Dump("board");
		Host.Click(9842);
		Host.Type(13805, "my deck");
		Host.Click(13806);
		Dump("post");
	}

	[Fact]
	public void ExploreRewards()
	{
		EnterLobby("Alice");
		foreach (AchievementTable t in Main.st_GameTableManager.m_ACV) m_Out.WriteLine("acv " + t.INDEX + " cur " + t.CurCnt + " rew " + t.RewardCnt);
		m_Out.WriteLine("gold " + (long)Main.st_UserData.m_GoldController.GetValue() + " jewel " + (long)Main.st_UserData.m_JewelController.GetValue());
		Seen.Clear();
		Main.st_AchievementListWindow.OpenWindow();
		Host.Settle();
		Dump("achv");
		Transform g = NGUI_IDManager.FindInID<UIGrid>(7402).transform;
		m_Out.WriteLine("vis " + Main.st_AchievementListWindow.m_isVisible + " children " + g.childCount);
		for (int i = 0; i < g.childCount; ++i) { var sl = g.GetChild(i).GetComponent<AchievementListSlot>(); m_Out.WriteLine(" slot " + (sl == null ? "null" : sl.m_AchievementNameLabel.text + " | " + sl.m_ProgressTextLabel.text + " | " + sl.m_RewardBtnLabel.text + " en " + sl.m_RewardBtn.isEnabled)); }
		Host.Click(15554);
		Dump("lvb");
		NGUI_IDManager.FindInID<LevelRewardSlot>(15560).SendMessage("ClickGetBtn");
		Host.Settle();
		Dump("lvb click");
		Host.Click(6107);
		Dump("quest");
	}
}
