using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestJobTests : GameTest
{
	const int QuestBtn = 6107, DungeonBtn = 6109, FirstRegion = 18500, StageSlot = 9310, StartBtn = 14525, ExitBtn = 2082;
	const int LevelBonusBtn = (int)GUIIDList.Lobby_LevelBonus_Button, FirstLevelReward = (int)GUIIDList.LevelBonusWindow_NewMission1_Button;
	const int AchievementBadge = 7404, StoryQuestBtn = 6194;
	const int SpecialSummonBtn = 6188, InnBtn = 6103, InnGrid = 9806, EnchantGrid = 2906, EnchantGo = 2934;

	long Gold { get { return Main.st_UserData.m_GoldController.GetValue(); } }
	long Jewel { get { return Main.st_UserData.m_JewelController.GetValue(); } }

	/// <summary>Clears stage 0 from the lobby (world map, first region, deck, start) and comes back.</summary>
	void ClearFirstStage()
	{
		Host.Click(DungeonBtn);
		Host.Click(FirstRegion);
		Host.Click(StageSlot);
		Host.Click(StartBtn);
		for (int i = 0; i < 60 && !Main.st_StageResultWindow.m_isVisible; ++i)
		{
			Host.Frames(60);
			Host.Command("tap");
		}
		Host.Click(ExitBtn);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
	}

	static List<T> Rows<T>(int gridId) where T : Component
	{
		Transform grid = NGUI_IDManager.FindInID<UIGrid>(gridId).transform;
		List<T> rows = new List<T>();
		for (int i = 0; i < grid.childCount; ++i)
		{
			T row = grid.GetChild(i).GetComponent<T>();
			if (row != null && row.gameObject.activeSelf)
				rows.Add(row);
		}
		return rows;
	}

	static QuestListSlot QuestRow(int index)
	{
		DayQuestTable quest = Main.st_GameTableManager.m_DQT.Single(q => q.index == index);
		return Rows<QuestListSlot>((int)ENUM_NGUI_ID.QUESTLIST_SCROLLVIEW_GRID).Single(r => r.m_TitleLabel.text.StartsWith(quest.ConditionDetail[Main.st_UserData.m_LanguageIdx]));
	}

	void Claim(Component row, string button)
	{
		Seen.Clear();
		Press(row, button);
	}

	[Fact]
	public void AClearedStageCompletesTheDayQuestWhoseRewardIsTakenOnce()
	{
		EnterLobby("Questor");
		Host.Click(QuestBtn);
		Assert.True(Main.st_QuestWindow.m_isVisible);
		long gold = Gold;
		Claim(QuestRow(1), "ClickGetRewardBtn");
		Assert.Contains("label 16500: 완료되지 않았습니다.", Seen);
		Assert.Equal(gold, Gold);
		Host.Click((int)ENUM_NGUI_ID.QUEST_WINDOW_CLOSE);

		ClearFirstStage();
		gold = Gold;
		Host.Click(QuestBtn);
		Assert.Equal("보상받기", QuestRow(1).m_QuestStateLabel.text);
		Assert.Equal("진행중", QuestRow(2).m_QuestStateLabel.text);
		Claim(QuestRow(1), "ClickGetRewardBtn");
		Assert.Equal(gold + 1000, Gold);
		Assert.Equal("완료", QuestRow(1).m_QuestStateLabel.text);
		Assert.True(QuestRow(1).m_CompleteMaskObj.activeSelf);

		Claim(QuestRow(1), "ClickGetRewardBtn");
		Assert.Contains("label 16500: " + ErrorList.GetErrorText(113), Seen);
		Assert.Equal(gold + 1000, Gold);
		Claim(QuestRow(2), "ClickGetRewardBtn");
		Assert.Equal(gold + 1000, Gold);
	}

	/// <summary>How many of the daily login reward's ten days are stamped (the days of the run so far).</summary>
	static int StampedDays() { return Enumerable.Range(4110, 10).Count(id => NGUI_IDManager.FindInID<DayRewardSlot>(id).m_GetImageSprite.gameObject.activeSelf); }

	[Fact]
	public void TheStoryQuestShowsItsRowAndADaysFirstLoginTheDailyReward()
	{
		EnterLobby("Storyteller");
		Host.Click(StoryQuestBtn);
		Assert.Equal("1", NGUI_IDManager.FindInID<UILabel>(17402).text);
		Assert.NotEqual(string.Empty, NGUI_IDManager.FindInID<UILabel>(17403).text);
		Assert.NotEqual(string.Empty, NGUI_IDManager.FindInID<UILabel>(17404).text);

		// The new commander's login was the run's first day: the first lobby showed its ten days (gold up to a ruby
		// day) with day 1 stamped, and its 1,000 gold came with the login.
		Assert.Equal("1000G", NGUI_IDManager.FindInID<DayRewardSlot>(4110).m_ItemNameLabel.text);
		Assert.Equal("100", NGUI_IDManager.FindInID<DayRewardSlot>(4119).m_ItemNameLabel.text);
		Assert.Equal(1, StampedDays());
		long gold = Gold;
		Assert.Equal(3000000 + 1000, gold);

		// Another login the same day shows and pays nothing; a login the next day, day 2 and its 2,000 gold.
		ComeBackAsGuest();
		Assert.Equal(0, StampedDays());
		Assert.Equal(gold, Gold);
		Host.Server.PassTime(System.TimeSpan.FromDays(1));
		ComeBackAsGuest();
		Assert.Equal(2, StampedDays());
		Assert.Equal(gold + 2000, Gold);
	}

	[Fact]
	public void AchievementStepsAreClaimedOneAtATime()
	{
		// The first stage's four monsters make two steps of "defeat 2 monsters".
		EnterLobby("Achiever");
		Assert.Equal("2", NGUI_IDManager.FindInID<UILabel>(AchievementBadge).text);
		long gold = Gold;

		// The list has no button in the scene's code: the lobby's achievement badge opens it.
		Host.Command("press AchievementListWindow OpenWindow");
		List<AchievementListSlot> rows = Rows<AchievementListSlot>(7402);
		AchievementListSlot monsters = rows.Single(r => r.m_pACV.Index == 3);
		Assert.True(monsters.m_RewardBtn.isEnabled);
		Assert.False(rows.Single(r => r.m_pACV.Index == 4).m_RewardBtn.isEnabled);

		Claim(monsters, "ClickRewardBtn");
		Assert.Equal(1, monsters.m_pACV.RewardCnt);
		Assert.True(monsters.m_RewardBtn.isEnabled);
		Claim(monsters, "ClickRewardBtn");
		Assert.Equal(2, monsters.m_pACV.RewardCnt);
		Assert.False(monsters.m_RewardBtn.isEnabled);
		Assert.True(Gold > gold);
	}

	[Fact]
	public void ALevelBonusWaitsForTheLevel()
	{
		EnterLobby("Bonus");
		long jewel = Jewel;
		Host.Click(LevelBonusBtn);
		Assert.True(Main.st_LevelBonusWindow.m_isVisible);
		Claim(NGUI_IDManager.FindInID<LevelRewardSlot>(FirstLevelReward), "ClickGetBtn");
		Assert.Contains("label 16500: " + ErrorList.GetErrorText(114), Seen);
		Assert.Equal(jewel, Jewel);
		Assert.False(Main.st_GameTableManager.m_LVB[0].m_isGetReward);

		Host.Click((int)GUIIDList.LevelBonusWindow_CloseButton);

		// Level 5 by playing: a special summon's hero (loaded dice: grade 4) fed to the leader takes it to grade 1's top level.
		Host.Server.Random = new LowestRolls();
		Host.Click(SpecialSummonBtn);
		Host.Click(1803);
		Host.Click(1801);
		CharInvenData leader = Main.st_CharacterManager.m_CharInven[0];
		Host.Click(InnBtn);
		Press(Rows<InnCharListSlot>(InnGrid).Single(r => r.m_charInvenData == leader), "ClickChar");
		Press(Main.st_INNWindowManager.m_CharCardInfoSlot, "ClickEnchantBtn");
		Press(Rows<InnCharListSlot>(EnchantGrid).Single(r => r.m_charInvenData != null), "ClickChar");
		Host.Click(EnchantGo);
		Assert.Equal(10, Main.st_CharacterManager.GetLevel((int)leader.exp));

		// The game reads the level from the leader's exp at login: on the next start the bonus is taken.
		ComeBackAsGuest();
		Host.Click(LevelBonusBtn);
		Claim(NGUI_IDManager.FindInID<LevelRewardSlot>(FirstLevelReward), "ClickGetBtn");
		Assert.Equal(jewel - 100 + 10, Jewel);
		Assert.True(Main.st_GameTableManager.m_LVB[0].m_isGetReward);
	}
}
