using System.Linq;
using UnityEngine;
using Xunit;

public class BattleJobTests : GameTest
{
	// Lobby: the dungeon button; the world map's first region; its stage slots; the deck window's
	// first hero slot and start button; the stage result window's parts and exit button.
	const int DungeonBtn = 6109, FirstRegion = 18500, StageSlot = 9310;
	const int DeckHeroSlot = 14511, StartBtn = 14525;
	const int ClearContent = 2001, FailContent = 2002, ExitBtn = 2082, NextStageBtn = 2032;
	const int FirstSkillBtn = 16560, FirstAutoToggle = 16521;
	const int DungeonShortcut = 6183;
	const int EliteBtn = 6195, MakingRoom = 6104, ForestStone = 88, CarrotSeed = 20;

	/// <summary>From the lobby: the world map, the first region, the stage slot n: the deck window opens.</summary>
	void OpenDeck(int stage)
	{
		Host.Click(DungeonBtn);
		Host.Click(FirstRegion);
		Host.Click(StageSlot + stage);
	}

	/// <summary>Lets the battle run (tapping through talks) until the stage's result window shows.</summary>
	void PlayToResult()
	{
		for (int i = 0; i < 60 && !Main.st_StageResultWindow.m_isVisible; ++i)
		{
			Host.Frames(60);
			Host.Command("tap");
		}
		Assert.True(Main.st_StageResultWindow.m_isVisible);
	}

	void PlayUntilFighting()
	{
		for (int i = 0; i < 20 && Main.st_Stage.GetState() != GAMEROOMSTATE.PLAYING; ++i)
			Host.Frames(30);
		Assert.Equal(GAMEROOMSTATE.PLAYING, Main.st_Stage.GetState());
	}

	[Fact]
	public void AClearedStageGivesGoldAndExpAndOpensTheNextStage()
	{
		EnterLobby("Hero1");
		long gold = Main.st_UserData.m_GoldController.GetValue();
		CharInvenData hero = Main.st_CharacterManager.m_MYChars[0];
		int exp = (int)hero.exp;
		Assert.Equal(-1, Main.st_UserData.m_UserInfo.m_ClearStepNum);

		OpenDeck(0);
		Assert.True(Main.st_DeckWindowManager.m_isVisible);
		Host.Click(StartBtn);
		Assert.Equal(LOBBYSTATE.STAGE, Main.st_Lobby.GetState());
		Assert.Equal(0, Main.st_Stage.m_CurSST.INDEX);
		PlayToResult();

		Assert.True(Shown(ClearContent));
		Assert.False(Shown(FailContent));
		Host.Click(ExitBtn);

		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
		Assert.False(Main.st_StageWindowManager.m_isVisible);
		Assert.Equal(gold + 100, Main.st_UserData.m_GoldController.GetValue());
		Assert.Equal(exp + 50, (int)hero.exp);
		Assert.Equal(0, Main.st_UserData.m_UserInfo.m_ClearStepNum);

		// Stage 1 is open now, stage 2 not yet.
		OpenDeck(2);
		Assert.False(Main.st_DeckWindowManager.m_isVisible);
		Host.Click(StageSlot + 1);
		Assert.True(Main.st_DeckWindowManager.m_isVisible);
		Assert.Equal(1, Main.st_DeckWindowManager.m_OpenedSST.INDEX);
	}

	[Fact]
	public void WithSoundEffectsOffAStageStillClears()
	{
		// The option window's second line turns the sound effects off; each hit plays the hero's effect pack.
		EnterLobby("Hero9");
		Host.Click(6105);
		OptionLine soundFx = NGUI_IDManager.FindInID<OptionLine>(5311);
		Press(soundFx.m_OnOffToggle, "OnClick");
		Press(soundFx, "ClickCheck");
		Host.Click(5301);
		Assert.False(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.SoundFx));

		OpenDeck(0);
		Host.Click(StartBtn);
		PlayToResult();
		Assert.True(Shown(ClearContent));
	}

	[Fact]
	public void AHeroTakenOutOfTheTeamIsPutBackFromItsRowByItsPlace()
	{
		EnterLobby("Hero3");
		CharInvenData hero = Main.st_CharacterManager.m_MYChars[0];
		OpenDeck(0);
		Assert.Contains("label 14506/0 m_CharNameLabel: Squire", Seen);

		Host.Click(DeckHeroSlot);
		Assert.Null(Main.st_CharacterManager.m_MYChars[0]);
		Host.Command("press 14506/0 ClickChar");
		Assert.Same(hero, Main.st_CharacterManager.m_MYChars[0]);
		Host.Click(StartBtn);
		Assert.Equal(LOBBYSTATE.STAGE, Main.st_Lobby.GetState());
	}

	[Fact]
	public void AStageFromTheLobbyShortcutSavesTheDeckOfItsRegionAtTheClear()
	{
		EnterLobby("Hero8");
		Host.Click(DungeonShortcut);
		Host.Click(ID.BTN_YES_NO_YES);
		PlayToResult();
		Assert.Equal(40 + Main.st_Stage.GetCurStageTable().WORLD_MAP_ID, Main.st_CharacterManager.m_CurSelectedDeckIndex);
	}

	[Fact]
	public void ALostStageGivesNoProgress()
	{
		EnterLobby("Hero2");
		long gold = Main.st_UserData.m_GoldController.GetValue();

		// The only hero leaves the deck: the princess fights alone.
		OpenDeck(0);
		Host.Click(DeckHeroSlot);
		Assert.Null(Main.st_CharacterManager.m_MYChars[0]);
		Host.Click(StartBtn);
		PlayToResult();

		Assert.True(Shown(FailContent));
		Assert.False(Shown(ClearContent));
		Host.Click(ExitBtn);
		Assert.Equal(LOBBYSTATE.LOBBY, Main.st_Lobby.GetState());
		Assert.Equal(gold, Main.st_UserData.m_GoldController.GetValue());
		Assert.Equal(-1, Main.st_UserData.m_UserInfo.m_ClearStepNum);
		OpenDeck(1);
		Assert.False(Main.st_DeckWindowManager.m_isVisible);
	}

	[Fact]
	public void TheNextStageButtonStartsTheFollowingStage()
	{
		EnterLobby("Hero3");
		OpenDeck(0);
		Host.Click(StartBtn);
		PlayToResult();
		int startCount = Main.st_UserData.m_UserInfo.m_iStageStartCnt;

		Host.Click(NextStageBtn);

		Assert.False(Main.st_StageResultWindow.m_isVisible);
		Assert.Equal(1, Main.st_Stage.m_CurSST.INDEX);
		PlayUntilFighting();
		Assert.Equal(startCount + 1, Main.st_UserData.m_UserInfo.m_iStageStartCnt);
	}

	[Fact]
	public void TheEliteDungeonOpensWhenEveryNormalStageIsClearedAndItsResetCostsAThousandRubies()
	{
		EnterLobby("Hero5");
		int mark = Seen.Count;
		Host.Click(EliteBtn);
		Assert.True(ToldSince(mark, "일반 던전을 올 클리어 하셔야 입장 가능합니다."));
		Assert.False(Main.st_WorldMapWindow.m_isVisible);

		// Clearing the 700 normal stages is a long play: the store holds them cleared, read at the next login.
		Host.Server.ClearStages(Main.st_UserData.m_UserInfo.m_UserID, 699);
		ComeBackAsGuest();
		Host.Click(6103);
		Press(NGUI_IDManager.FindInID<UIGrid>(9806).GetComponentsInChildren<InnCharListSlot>().First(), "ClickChar");
		string hp = Main.st_INNWindowManager.m_CharCardInfoSlot.m_HPLabel.text;
		Host.Click(9802);
		Host.Click(EliteBtn);
		Assert.True(Main.st_WorldMapWindow.m_isVisible);
		// The elite chapter is a new one: its first stage is open, the second not yet.
		Host.Click(FirstRegion);
		Host.Click(StageSlot + 1);
		Assert.False(Main.st_DeckWindowManager.m_isVisible);
		Host.Click(StageSlot);
		Host.Click(StartBtn);
		// The elite monsters are made stronger; the squire keeps the HP its card showed.
		PlayUntilFighting();
		Heron squire = Main.st_BattleManager.m_HeronGroup.First(h => h.m_isAlly && h.m_eArmyType == ArmyType.Knight);
		Assert.Equal(hp, ((double)squire.m_cStat.m_ctDefaultHP).ToString("N0"));
		PlayToResult();
		Assert.Equal("[Easy] Green Forest-1 정예", NGUI_IDManager.FindInID<UILabel>(2015).text);

		// Ten plays of the region's boss (stage 10, open once the elite stages before it are cleared) are a long play too.
		Host.Server.ClearStages(Main.st_UserData.m_UserInfo.m_UserID, 699, 8, 10);
		ComeBackAsGuest();
		Host.Click(EliteBtn);
		Host.Click(FirstRegion);
		Press(NGUI_IDManager.FindInID<StageListSlot_Boss>(9306), "OnClick");
		Assert.Equal("전투시작 (10/10)", NGUI_IDManager.FindInID<UILabel>(14531).text);
		Assert.True(Shown(14529));   // the reset, in place of the start button
		Assert.False(Shown(StartBtn));
		mark = Seen.Count;
		Host.Click(14529);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(189)));
		Assert.Equal(1, Main.st_GameTableManager.Find_WMT_Table(0).m_iTodayResetCnt);

		// The game keeps its rubies until the next login.
		ComeBackAsGuest();
		Assert.Equal(0, Main.st_UserData.m_JewelController.GetValue());
	}

	[Fact]
	public void AMaterialsShortcutEntersTheFirstStageThatDropsIt()
	{
		EnterLobby("Hero9");
		Host.Click(MakingRoom);
		Press(NGUI_IDManager.FindInID<UIGrid>(2707).GetComponentsInChildren<MakingItemSlot>().First(s => s.m_pMIX.INDEX == 10), "ClickBtn");
		ItemSlot material = NGUI_IDManager.FindInID<ItemSlot>(2720);
		Assert.Equal(ForestStone, material.m_pMIT.INDEX);

		int mark = Seen.Count;
		Press(material, "ClickMITShortCut");
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(112), 0, Main.st_GameTableManager.Find_SST_Table(0).MAP_DESC)));
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Equal(0, Main.st_Stage.m_CurSST.INDEX);
		PlayToResult();
		Assert.Equal(ForestStone, NGUI_IDManager.FindInID<ItemSlot>(2020).m_pMIT.INDEX);

		// The stage's second drop, the carrot seed, is the first drop of stage 1: its shortcut offers that stage.
		ItemSlot seed = NGUI_IDManager.FindInID<ItemSlot>(2021);
		Assert.Equal(CarrotSeed, seed.m_pMIT.INDEX);
		mark = Seen.Count;
		Press(seed, "ClickMITShortCut");
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(112), 1, Main.st_GameTableManager.Find_SST_Table(1).MAP_DESC)));
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.Equal(1, Main.st_Stage.m_CurSST.INDEX);
	}

	[Fact]
	public void TheBackKeyPausesTheBattleAndResumesIt()
	{
		EnterLobby("Hero4");
		OpenDeck(0);
		Host.Click(StartBtn);
		PlayUntilFighting();
		Heron hero = Main.st_BattleManager.m_HeronGroup.Find(h => h.m_isActive && h.m_isAlly && h.m_CharData == Main.st_CharacterManager.m_MYChars[0]);
		Host.Frames(60);

		Host.Command("key escape");
		Assert.True(Main.st_PauseWindow.m_isVisible);
		Assert.Equal(0f, Time.timeScale);
		Vector3 at = hero.transform.localPosition;
		double hp = (double)hero.m_StateValue.HP;
		Host.Frames(90);
		Assert.Equal(at, hero.transform.localPosition);
		Assert.Equal(hp, (double)hero.m_StateValue.HP);

		Host.Command("key escape");
		Assert.False(Main.st_PauseWindow.m_isVisible);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GAMEROOMSTATE.PLAYING, Main.st_Stage.GetState());
	}

	[Fact]
	public void TheBackKeyDoesNothingOnTheResult()
	{
		EnterLobby("Hero7");
		OpenDeck(0);
		Host.Click(StartBtn);
		PlayToResult();
		int mark = Seen.Count;
		Host.Command("key escape");
		Assert.False(ToldSince(mark, ErrorList.GetErrorText(101)));
		Assert.True(Main.st_StageResultWindow.m_isVisible);
	}

	[Fact]
	public void TheSkillButtonSpendsManaOnlyWhenTheSkillIsReady()
	{
		EnterLobby("Hero5");
		OpenDeck(0);
		Host.Click(StartBtn);
		PlayUntilFighting();
		// Before the enemies come, the skill has no target and costs nothing.
		Host.Click(FirstSkillBtn);
		Assert.Equal(1f, Main.st_BattleMPManager.GetMyMPPercent());

		for (int i = 0; i < 30 && Main.st_BattleManager.GetAliveCnt(false) == 0; ++i)
			Host.Frames(15);
		Host.Click(FirstSkillBtn);
		float afterUse = Main.st_BattleMPManager.GetMyMPPercent();
		Assert.True(afterUse < 1f);

		// Pressed again while the skill runs or cools down: no second use.
		Host.Click(FirstSkillBtn);
		Assert.True(Main.st_BattleMPManager.GetMyMPPercent() >= afterUse);
	}

	[Fact]
	public void TheAutoToggleLetsTheHeroUseItsSkillByItself()
	{
		EnterLobby("Hero6");
		OpenDeck(0);
		Host.Click(StartBtn);
		PlayUntilFighting();
		Host.Click(FirstAutoToggle);
		Assert.True(Main.st_StageWindowManager.m_AutoToggles[0].value);

		for (int i = 0; i < 40 && Main.st_BattleMPManager.GetMyMPPercent() == 1f; ++i)
			Host.Frames(15);

		Assert.True(Main.st_BattleMPManager.GetMyMPPercent() < 1f);
	}
}
