using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's smaller jobs: pets, the hero album and card pieces, the card game, the event code, the princess
/// costumes and the equipment, the enchant option, the options and auto settings, and the back key. A new commander
/// starts with 3,001,000 gold (with the first day's login reward), 1,000 rubies, one Squire, one summon stone, 10 forest
/// stones and 30 rune fragments.
/// </summary>
public class LobbyJobTests : GameTest
{
	const int Library = 6102, Inn = 6103, Option = 6105, Dungeon = 6109, Equip = 6112, EventBtn = 6159;
	const int SpecialSummon = 6188, MakeRune = 6191, Pets = 6192;
	const int ForestStone = 88;

	static long Gold { get { return Main.st_UserData.m_GoldController.m_iValue; } }
	static long Rubies { get { return Main.st_UserData.m_JewelController.m_iValue; } }
	static int Held(int mit) { return Main.st_GameTableManager.Find_MIT_Table(mit).m_iCount; }
	static int RunesHeld { get { return Main.st_GameTableManager.m_RNT.Sum(r => r.m_iHoldCount); } }
	static string Text(int id) { return NGUI_IDManager.FindInID<UILabel>(id).text; }

	/// <summary>The player leaves and starts the game again on the same device; the guest logs in and the lobby opens.</summary>
	void ComeBack()
	{
		Restart(false);
		LogInAsGuest();
		WaitForLobby();
	}

	/// <summary>The rune maker: runes made from fragments and 1,000,000 gold each; the window is closed again.</summary>
	void MakeRunes(int count)
	{
		Host.Click(MakeRune);
		UISlider slider = NGUI_IDManager.FindInID<UISlider>((int)NGUI_UIIDType.RuneMakeMakeCntSlider);
		Host.Type((int)NGUI_UIIDType.RuneMakeMakeCntSlider, "0");
		Host.Type((int)NGUI_UIIDType.RuneMakeMakeCntSlider, ((count - 1) / (float)(slider.numberOfSteps - 1)).ToString(System.Globalization.CultureInfo.InvariantCulture));
		Host.Click((int)NGUI_UIIDType.RuneMakeButton);
		Host.Click((int)NGUI_UIIDType.RuneMakeCloseButton);
	}

	//==================================================================================================== pets

	/// <summary>The pet window's list of the runes held (one kind here).</summary>
	static RuneExplainSlot PetRuneSlot()
	{
		return NGUI_IDManager.FindInID<UIGrid>(ID.PetWindow_Grid).GetComponentsInChildren<RuneExplainSlot>().Single(s => s.gameObject.activeSelf);
	}

	[Fact]
	public void APetIsBoughtWithRubiesAndFedRunesForGold()
	{
		EnterLobby("Petkeeper");
		Host.Server.Random = new LowestRolls();
		MakeRunes(2);
		Assert.Equal(1001000, Gold);
		Assert.Equal(2, RunesHeld);

		Host.Click(Pets);
		Assert.True(Main.st_PetWindow.m_isVisible);
		Assert.Equal("Lv.1", Text(ID.PetWindow_LvText_LabBeta));
		Assert.Equal("+1 Slime", Text(ID.PetWindow_CurlvLabel));

		// The next kind of pet wants pet level 3.
		int mark = Seen.Count;
		Host.Click(ID.PetWindow_NextPetBtn);
		Assert.True(ToldSince(mark, "2 레벨"));
		Assert.Equal("+1 Slime", Text(ID.PetWindow_CurlvLabel));

		Host.Click(ID.PetWindow_BuyPetBtn);
		Assert.Equal(500, Rubies);
		Assert.Equal(1, Main.st_GameTableManager.Find_PET_Table_Category(0, 1).m_isUnlock);
		Assert.False(Shown(ID.PetWindow_BuyPetBtn));
		Assert.True(Shown(ID.PetWindow_EnchantBtn));

		// Strengthening costs the 1,000 rubies shown, more than the 500 left after the pet's price.
		Assert.Equal("1,000", Text(ID.PetWindow_ReinforceNeedRubyLabel));
		mark = Seen.Count;
		Host.Click(ID.PetWindow_EnchantBtn);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(123)));
		Assert.Equal(500, Rubies);
		Assert.Equal(0, Main.st_GameTableManager.Find_PET_Table_Category(0, 2).m_isUnlock);

		// Both runes cost 2,000,000 gold: refused; one costs 1,000,000 and gives 0.1 pet exp.
		Press(PetRuneSlot(), "OnClick");
		Assert.True(Main.st_PetExpRuneWindow.m_isVisible);
		Assert.Equal("2,000,000", Text(12107));
		mark = Seen.Count;
		Host.Click(12108);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(125)));
		Assert.Equal(2, RunesHeld);
		Assert.Equal(0f, Main.st_UserData.m_PetExp);

		Host.Type(12105, "0");
		Assert.Equal("1,000,000", Text(12107));
		Host.Click(12108);
		Assert.Equal(1000, Gold);
		Assert.Equal(1, RunesHeld);
		Assert.Equal(0.1f, Main.st_UserData.m_PetExp, 3);
		Assert.False(Main.st_PetExpRuneWindow.m_isVisible);
		Assert.Equal("0/10", Text(ID.PetWindow_ExpValue_Lab));
	}

	/// <summary>A player on a device of their own: a new one names the commander; both play into the lobby.</summary>
	void PlayOn(string udid, string newNickname = null)
	{
		Restart(true);
		LogInWithDeviceId(udid);
		if (newNickname != null)
			NameCommander(newNickname);
		WaitForLobby();
	}

	void PressFriend(int gridId, string nick, string button)
	{
		Press(NGUI_IDManager.FindInID<UIGrid>(gridId).GetComponentsInChildren<FriendListSlot>().Single(s => s.m_FriendNameLabel.text == nick), button);
	}

	[Fact]
	public void AFriendsGiftOfRubiesPaysForAPetStrengtheningThatSucceeds()
	{
		// The pet costs 500 of the new commander's 1,000 rubies and strengthening it 1,000: a friend sends 1,000 more.
		PlayOn("giver-device", "Giver");
		PlayOn("keeper-device", "Keeper");
		Host.Click(6106);
		Host.Click(2202);
		PressFriend(2406, "Giver", "ClickRequestFriendBtn");
		PlayOn("giver-device");
		Host.Click(6106);
		Host.Click(2203);
		PressFriend(2302, "Keeper", "ClickAddFriendBtn");
		Host.Click(2303);
		PressFriend(2206, "Keeper", "ClickMessageBtn");
		Host.Type(5632, "for your pet");
		Host.Type(5633, "1000");
		Host.Click(5634);
		PlayOn("keeper-device");
		Host.Click(6114);
		Press(NGUI_IDManager.FindInID<UIGrid>(3206).GetComponentsInChildren<MailBoxListSlot>().Single(), "ClickGetRewardBtn");
		Host.Click(3254);
		Assert.Equal(2000, Rubies);

		Host.Server.Random = new LowestRolls();
		Host.Click(Pets);
		Host.Click(ID.PetWindow_BuyPetBtn);
		int mark = Seen.Count;
		Host.Click(ID.PetWindow_EnchantBtn);
		Assert.Equal(500, Rubies);
		Assert.Equal(1, Main.st_GameTableManager.Find_PET_Table_Category(0, 2).m_isUnlock);
		Assert.True(ToldSince(mark, "Slime 펫 강화에 성공하였습니다."));
		Assert.Equal("+2 Slime", Text(ID.PetWindow_CurlvLabel));
	}

	[Fact]
	public void ThePetListHasARowForEveryPet()
	{
		EnterLobby("Lister");
		// The list has no button in the scene's code.
		Host.Command("press PetListWindow OpenWindow");
		PetListSlot[] rows = NGUI_IDManager.FindInID<UIGrid>(2606).GetComponentsInChildren<PetListSlot>().Where(s => s.gameObject.activeSelf).ToArray();
		Assert.Equal(Main.st_GameTableManager.m_PET.Select(p => p.m_Index), rows.Select(r => r.m_pPET.m_Index));
	}

	[Fact]
	public void TheBattlePetIsChosenInTheTeamWindowAndKept()
	{
		EnterLobby("Tamer");
		Host.Click(Pets);
		Host.Click(ID.PetWindow_BuyPetBtn);
		Host.Click(ID.PetWindow_Close_Btn);
		Host.Click(Dungeon);
		Host.Click(18500);
		Host.Click(9310);
		Assert.Equal(-1, Main.st_UserData.m_selectedPetIndex);

		Host.Click(14562);
		Assert.Equal(1, Main.st_UserData.m_selectedPetIndex);
		Host.Click(14561);
		Assert.Equal(1, Main.st_UserData.m_selectedPetIndex);
		Host.Click(14502);

		ComeBack();
		Assert.Equal(1, Main.st_UserData.m_selectedPetIndex);
		Assert.Equal("Slime", Main.st_LobbyWindowManager.m_LobbyPetCostumInfo.m_NameLabel.text);
	}

	//==================================================================================================== the hero album

	static InnCharListSlot AlbumCard(int charIndex)
	{
		return NGUI_IDManager.FindInID<Transform>(9105).GetComponentsInChildren<InnCharListSlot>()
			.First(s => s.m_charInvenData != null && s.m_charInvenData.m_pCT.CHAR_INDEX == charIndex);
	}

	/// <summary>The hero of the lobby's portrait (the representative hero), by name.</summary>
	static string Portrait { get { return NGUI_IDManager.FindInID<InnCharListSlot>(6151).m_CharNameLabel.text; } }

	[Fact]
	public void TheAlbumSetsTheMasterCardAndTradesEightyPiecesForTheHero()
	{
		EnterLobby("Collector");
		const int Squire = 1, HolyKnight = 158;
		Assert.Equal("Squire", Portrait);
		int heroes = Main.st_CharacterManager.m_CharInven.Count;

		// A hero not yet met shows a blank card that opens nothing.
		Host.Click(Library);
		Assert.StartsWith("1 / ", Text(9102));
		Press(AlbumCard(2), "ClickChar");
		Assert.False(Main.st_CharCardWindow.m_isVisible);

		Press(AlbumCard(Squire), "ClickChar");
		Assert.True(Main.st_CharCardWindow.m_isVisible);
		Host.Click(9406);
		Assert.Equal(Squire, Main.st_UserData.m_UserInfo.m_nMasterCardIndex);

		// Pieces: none yet, so nothing is asked of the server.
		int mark = Seen.Count;
		Host.Click(9407);
		Assert.True(ToldSince(mark, "조각이 부족합니다"));
		Assert.Equal(heroes, Main.st_CharacterManager.m_CharInven.Count);
		Host.Click(9402);
		Host.Click(9103);

		// Every special summon of the loaded dice is another Squire: ten pieces each, counted at the next start.
		Host.Server.Random = new LowestRolls();
		Host.Click(SpecialSummon);
		for (int i = 0; i < 8; ++i)
			Host.Click(1803);
		// The highest dice give a grade 6 Holy Knight, the album's table row 158.
		Host.Server.Random = new HighestRolls();
		Host.Click(1803);
		Host.Click(1801);
		Assert.Equal(100, Rubies);
		heroes += 9;

		// Its album card shows its own grade (no enchant mark) and level cap; made the representative hero, it is the
		// lobby's portrait and the face of the player's ranking row, also after the next start.
		Host.Click(Library);
		Assert.Equal(string.Empty, AlbumCard(HolyKnight).m_EnchantLabel.text);
		Press(AlbumCard(HolyKnight), "ClickChar");
		Assert.Equal("/ 60", NGUI_IDManager.FindInID<CharCardInfoSlot>(9401).m_MaxLevelLabel.text);
		Host.Click(9406);
		Assert.Equal("Holy Knight", Portrait);
		Host.Click(9402);
		Host.Click(9103);

		ComeBack();
		Assert.Equal("Holy Knight", Portrait);
		Host.Click(6110);
		ScoreSlot mine = NGUI_IDManager.FindInID<Transform>(17343).GetComponentsInChildren<ScoreSlot>().Single(s => s.gameObject.activeSelf && s.m_UserIDLabel.text == "Collector");
		Assert.Equal(Main.st_GameTableManager.Find_CHT_Table(HolyKnight).SpriteName, mine.m_FaceIcon.spriteName);
		Host.Click(17341);
		Assert.Equal(80, Main.st_GameTableManager.Find_CHT_Table(Squire).ch_CardPoint);
		Host.Click(Library);
		Press(AlbumCard(Squire), "ClickChar");
		Host.Click(9407);
		Assert.Equal(0, Main.st_GameTableManager.Find_CHT_Table(Squire).ch_CardPoint);
		Assert.Equal(heroes + 1, Main.st_CharacterManager.m_CharInven.Count);
		CharInvenData traded = Main.st_CharacterManager.m_CharInven.Last();
		Assert.Equal(Squire, (int)traded.charIndex);
		Assert.Single(Main.st_CharacterManager.m_CharInven, h => (int)h.uniqueIndex == (int)traded.uniqueIndex);
		Assert.True(Main.st_CharCardWindow.m_isVisible);
		Assert.Equal("Holy Knight", Portrait);

		// The pieces are spent on the server too.
		Host.Click(9407);
		Assert.Equal(heroes + 1, Main.st_CharacterManager.m_CharInven.Count);
	}

	//==================================================================================================== the card game

	/// <summary>From the lobby: the dungeon, the first region, stage n, start.</summary>
	void StartStage(int stage)
	{
		Host.Click(Dungeon);
		Host.Click(18500);
		Host.Click(9310 + stage);
		Host.Click(14525);
	}

	/// <summary>Stage n from the lobby; the battle runs to the result window.</summary>
	void PlayStage(int stage)
	{
		StartStage(stage);
		PlayToResult();
	}

	void PlayToResult()
	{
		for (int i = 0; i < 60 && !Main.st_StageResultWindow.m_isVisible; ++i)
		{
			Host.Frames(60);
			Host.Command("tap");
		}
		Assert.True(Main.st_StageResultWindow.m_isVisible);
	}

	CardGameCard Card(int i) { return NGUI_IDManager.FindInID<CardGameCard>(10310 + i); }

	void PickCard(int i)
	{
		Press(Card(i), "ClickBtn");
		Host.Frames(30);
	}

	[Fact]
	public void TheCardGameAfterAStageWinsAMillionOrLosesTheStake()
	{
		EnterLobby("Gambler");
		// Loaded dice: a cleared stage finds a card piece (the first hero's) and offers the card game, and the first
		// card is the winning one.
		Host.Server.Random = new LowestRolls();
		PlayStage(0);
		Assert.True(Main.st_CharCard.m_isVisible);
		Assert.Equal(1, Main.st_GameTableManager.Find_CHT_Table(1).ch_CardPoint);
		Host.Click(14603);
		Assert.True(Main.st_StageResultWindow.m_CardGameRootObj.activeSelf);
		long gold = Gold;

		Host.Click(2081);
		Assert.True(Main.st_CardGameWindow.m_isVisible);
		Host.Type(10302, "100000");
		int mark = Seen.Count;
		PickCard(1);
		Assert.Equal(gold - 100000, Gold);
		Assert.Equal("ui_yabawi02", Card(1).m_CardImage.spriteName);
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(214), 100000)));

		// One pick a game.
		PickCard(0);
		Assert.Equal(gold - 100000, Gold);
		Assert.Equal("ui_yabawi00", Card(0).m_CardImage.spriteName);
		Host.Click(10301);

		Host.Click(2032);
		PlayToResult();
		gold = Gold;
		Host.Click(2081);
		Assert.Equal("ui_yabawi00", Card(1).m_CardImage.spriteName);
		Host.Type(10302, "100000");
		mark = Seen.Count;
		PickCard(0);
		Assert.Equal(gold + 1000000, Gold);
		Assert.True(ToldSince(mark, string.Format(ErrorList.GetErrorText(213), 1000000)));
	}

	[Fact]
	public void TheCardGameIsPlayedOnceAnOffer()
	{
		EnterLobby("Gambler");
		Host.Server.Random = new LowestRolls();
		PlayStage(0);
		Host.Click(14603);
		Host.Click(2081);
		Host.Type(10302, "100000");
		PickCard(0);
		long gold = Gold;
		Host.Click(10301);

		// The offer is taken: the card game's button is hidden, and a game started all the same wins nothing.
		Assert.False(Main.st_StageResultWindow.m_CardGameRootObj.activeSelf);
		Host.Click(2081);
		Host.Type(10302, "100000");
		PickCard(0);
		Assert.Equal(gold, Gold);
		Assert.Equal("ui_yabawi00", Card(0).m_CardImage.spriteName);
	}

	//==================================================================================================== the event code

	[Fact]
	public void TheEventCodeGivesRubiesOnce()
	{
		EnterLobby("Lucky");
		Host.Click(EventBtn);
		Assert.True(Main.st_EventCodeWindow.m_isVisible);
		int mark = Seen.Count;
		Host.Type(8271, "free rubies");
		Host.Click(8272);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(133)));
		Assert.Equal(1000, Rubies);

		Host.Type(8271, "lanvotix");
		Host.Click(8272);
		Assert.Equal(1100, Rubies);
		Assert.False(Main.st_EventCodeWindow.m_isVisible);
		Assert.False(Shown(EventBtn));

		// The button is back at the next start, but the code was used.
		ComeBack();
		Assert.True(Shown(EventBtn));
		Host.Click(EventBtn);
		Host.Type(8271, "lanvotix");
		mark = Seen.Count;
		Host.Click(8272);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(113)));
		Assert.Equal(1100, Rubies);
	}

	//==================================================================================================== costumes and equipment

	[Fact]
	public void PrincessCostumesAreMadeTierByTierAndWorn()
	{
		EnterLobby("Tailor");
		Host.Click(Equip);
		Assert.True(Main.st_DressMakingWindow.m_isVisible);
		Assert.Equal("Plain Dress", Text(6741));
		Assert.Equal("착용중", Text(6766));

		// The next costume: 5 forest stones and 50,000 gold.
		Host.Click(6762);
		Assert.Equal("Silk Dress", Text(6741));
		Assert.Equal("50,000", Text(6769));
		Host.Click(6759);
		Assert.Equal(2951000, Gold);
		Assert.Equal(5, Held(ForestStone));
		Assert.Equal("Silk Dress", Text(6741));
		Assert.True(Shown(6765));

		int mark = Seen.Count;
		Host.Click(6763);
		Assert.Equal(82, Main.st_CharacterManager.dbPrincessCustume);
		Assert.True(ToldSince(mark, ErrorList.GetErrorText(180)));
		Assert.Equal("착용중", Text(6766));
		Assert.Equal("Silk Dress", Main.st_LobbyWindowManager.m_LobbyPrincessCostumInfo.m_NameLabel.text);

		// The costume after wants 10 stones: its button is off; the one after that is not offered yet.
		Host.Click(6762);
		Assert.Equal("Lace Dress", Text(6741));
		Assert.False(NGUI_IDManager.FindInID<UIButton>(6759).isEnabled);
		Host.Click(6759);
		Assert.Equal(2951000, Gold);
		Host.Click(6762);
		Assert.False(Shown(6759));
		Host.Click((int)UIID.EquipWindow.CLOSE_BUTTON);

		// A stage reads what was made again (the artifact string) and keeps it.
		PlayStage(0);
		Host.Click(2082);
		Host.Click(Equip);
		Assert.Equal("Silk Dress", Text(6741));
		Assert.True(Shown(6765));

		// Made and worn for good.
		ComeBack();
		Assert.Equal(82, Main.st_CharacterManager.dbPrincessCustume);
		Host.Click(Equip);
		Assert.Equal("Silk Dress", Text(6741));
		Assert.Equal("착용중", Text(6766));
	}

	[Fact]
	public void EquipmentIsMadeTierByTierAndShownInTheEquipmentAlbum()
	{
		EnterLobby("Smith");
		Host.Click(Equip);
		Host.Click((int)UIID.EquipWindow.SORT_BUTTON1);
		Assert.True(Main.st_EquipSlotWindow.m_isVisible);
		Assert.True(Main.st_EquipMakingWindow.m_isVisible);
		Assert.Equal("Knight Sword", Text(6722));
		Assert.Equal("Lv.1", Text(6728));

		// The first sword is made at once: 2 forest stones and 10,000 gold; a pop-up names it.
		Host.Click(6734);
		Assert.Equal(2991000, Gold);
		Assert.Equal(8, Held(ForestStone));
		Assert.Equal(0, Main.st_GameTableManager.Find_PartMaxMIX_Table(true, 0, ArmyType.Knight, 0).el_array_index);
		Assert.Equal(string.Format(ErrorList.GetErrorText(276), "Knight Sword"), Text(3704));
		Host.Click(3720);
		Assert.False(Main.st_CommonRewardWindow.m_isVisible);

		// The next one is an upgrade, asked in a popup: 4 stones and 20,000 gold.
		Host.Click(6734);
		Assert.True(Main.st_EquipMakingPopUpWindow.m_isVisible);
		Assert.Equal("20,000", Text(6803));
		Host.Click(6805);
		Assert.Equal(2971000, Gold);
		Assert.Equal(4, Held(ForestStone));
		Assert.Equal(1, Main.st_GameTableManager.Find_PartMaxMIX_Table(true, 0, ArmyType.Knight, 0).el_array_index);
		Assert.Equal("- Knight attack +4", Text(6723));

		// The third wants 6 stones.
		Assert.False(NGUI_IDManager.FindInID<UIButton>(6734).isEnabled);
		Host.Click(6734);
		Assert.False(Main.st_EquipMakingPopUpWindow.m_isVisible);
		Host.Click((int)UIID.EquipWindow.CLOSE_BUTTON);

		// The album of equipment, from the hero album: what was made opens its card, the rest stays hidden.
		Host.Click(Library);
		Host.Click(9110);
		Assert.StartsWith("2 / ", Text(9902));
		EquipAlbumSlot[] slots = NGUI_IDManager.FindInID<Transform>(9905).GetComponentsInChildren<EquipAlbumSlot>();
		Press(slots.Single(s => s.m_pMIX.INDEX == 1002), "ClickBtn");
		Assert.False(Main.st_EquipAlbumInfoWindow.m_isVisible);
		Press(slots.Single(s => s.m_pMIX.INDEX == 1001), "ClickBtn");
		Assert.True(Main.st_EquipAlbumInfoWindow.m_isVisible);
		Assert.Equal("Knight Sword", Text(9921));
		Assert.Equal("Lv.2", Text(9923));
		Assert.Equal("- Knight attack +4", Text(9924));
	}

	//==================================================================================================== the enchant option

	static InnCharListSlot[] Rows(int gridId)
	{
		return NGUI_IDManager.FindInID<Transform>(gridId).GetComponentsInChildren<InnCharListSlot>()
			.Where(s => s.gameObject.activeSelf && s.m_charInvenData != null).ToArray();
	}

	[Fact]
	public void TheEnchantOptionRollsTheHerosOptionsForAResourceHeroAndGold()
	{
		EnterLobby("Enchanter");
		CharInvenData squire = Main.st_CharacterManager.m_CharInven.Single();
		Host.Click(6101);
		Host.Click((int)UI_OBJ_LIST.SUMMON_INSTANT_BUTTON);
		Host.Click((int)UI_OBJ_LIST.SUMMON_CLOSE_BUTTON);
		CharInvenData resource = Main.st_CharacterManager.m_CharInven.Single(h => h != squire);
		long gold = Gold;

		// The inn card offers it at level 100 only.
		Host.Click(Inn);
		Press(Rows(9806).Single(s => s.m_charInvenData == squire), "ClickChar");
		Assert.False(Main.st_INNWindowManager.m_CharCardInfoSlot.m_EnchantOptionBtn.gameObject.activeSelf);
		squire = RaiseToLevelHundred(squire);
		resource = Main.st_CharacterManager.m_CharInven.Single(h => h != squire);
		Assert.True(Main.st_INNWindowManager.m_CharCardInfoSlot.m_EnchantOptionBtn.gameObject.activeSelf);
		Press(Main.st_INNWindowManager.m_CharCardInfoSlot, "ClickEnchantOptionBtn");
		Assert.Equal("1,000,000", Text(5233));
		Assert.False(NGUI_IDManager.FindInID<UIButton>(5234).isEnabled);
		Assert.False(NGUI_IDManager.FindInID<UIButton>(5237).isEnabled);
		Host.Click(5237);
		Assert.Equal(1000, Rubies);

		Press(Rows(5206).Single(), "ClickChar");
		Assert.Same(resource, NGUI_IDManager.FindInID<InnCharListSlot>(5240).m_charInvenData);
		Host.Click(5234);
		Assert.Equal(gold - 1000000, Gold);
		Assert.Null(Main.st_CharacterManager.FindInvenChar((int)resource.uniqueIndex));
		// The options come from the knight's list (BUF rows of army type 0, row 0 aside), each up to its top value.
		int[] knightOptions = Main.st_GameTableManager.m_BUF.Where(b => b.INDEX > 0 && b.REASON_INDEX == 0).Select(b => b.INDEX).ToArray();
		Assert.Contains((int)squire.BuffTypes[0], knightOptions);
		for (int i = 0; i < 4; ++i)
		{
			if ((int)squire.BuffTypes[i] < 0)
				continue;
			Assert.Contains((int)squire.BuffTypes[i], knightOptions);
			Assert.InRange((int)squire.BuffValues[i], 1, 100);
		}
		Assert.True(Main.st_CharCardWindow.m_isVisible);
		Assert.False(Main.st_EnchantOptionWindow.m_isVisible);
	}

	//==================================================================================================== the ruby gift box

	[Fact]
	public void TheGiftBoxGaugeCountsTheStagesStartedAndItsToggleIsKeptOnTheServer()
	{
		EnterLobby("Boxer");
		Assert.False(NGUI_IDManager.FindInID<UIToggle>(6161).value);
		Host.Click(6161);
		StartStage(0);
		Assert.Equal("3999/2000", Text(6160));

		ComeBack();
		Assert.True(NGUI_IDManager.FindInID<UIToggle>(6161).value);
		StartStage(0);
		Assert.Equal("3998/2000", Text(6160));
	}

	//==================================================================================================== options and auto play

	[Fact]
	public void OptionsAreKeptOnTheDeviceAndAutoSettingsOnTheServer()
	{
		EnterLobby("Settler");
		Host.Click(Option);
		Assert.True(Main.st_OptionWindow.m_isVisible);
		OptionLine bgm = NGUI_IDManager.FindInID<OptionLine>(5310);
		Press(bgm.m_OnOffToggle, "OnClick");
		Press(bgm, "ClickCheck");
		Host.Click(5301);
		Assert.False(Main.st_OptionWindow.m_isVisible);
		Assert.False(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.BGM));

		// Auto play: a saved change goes to the server and closes the window; an unsaved one is undone on closing.
		Host.Click(4523);
		Assert.True(Shown(4500));
		Press(Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoToggle, "OnClick");
		Host.Click(4510);
		Assert.False(Shown(4500));
		Host.Click(4523);
		Press(Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoToggle, "OnClick");
		Host.Click(4511);
		Assert.False(Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoToggle.value);
		Assert.True(Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoToggle.value);

		ComeBack();
		Assert.False(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.BGM));
		Assert.True(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.SoundFx));
		Assert.True(Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoToggle.value);
		Assert.False(Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoToggle.value);
	}

	[Fact]
	public void TheOptionWindowOpensTheCommunityReviewAndDeveloperPages()
	{
		EnterLobby("Reader");
		Host.Click(Option);
		// The community, review and developer buttons: each opens a page of its own.
		foreach (int button in new[] { 0x14CC, 0x14CD, 0x14CA })
		{
			int mark = Seen.Count;
			Host.Click(button);
			Assert.Single(Seen.Skip(mark), line => line.StartsWith("url: http"));
		}
		Assert.Equal(3, Seen.Where(line => line.StartsWith("url: ")).Distinct().Count());
	}

	//==================================================================================================== platform buttons and the ranking

	[Fact]
	public void ThePlatformAchievementsAndLeaderboardAskForASignInNeverGranted()
	{
		EnterLobby("Achiever");
		Assert.False(Shown(6185));
		Host.Click(6184);
		Assert.True(Shown(6185));
		Assert.Equal(130f, NGUI_IDManager.FindInID<Transform>(6186).localPosition.x);

		int asked = UnityEngine.StandIn.Player.SignInsAsked;
		Host.Click(6185);
		Assert.Equal(asked + 1, UnityEngine.StandIn.Player.SignInsAsked);
		// The leaderboard button is bound twice: one tap asks twice.
		Host.Click(6186);
		Assert.Equal(asked + 3, UnityEngine.StandIn.Player.SignInsAsked);
		Host.Click(6184);
		Assert.False(Shown(6185));
		Assert.False(Shown(6186));
	}

	[Fact]
	public void TheRankingListsThePlayerAndFriendsByTheStageCleared()
	{
		// A friend who has cleared the first stage asks the player.
		EnterLobby("Climber");
		Restart(true);
		LogInWithDeviceId("walker-device");
		NameCommander("Walker");
		WaitForLobby();
		PlayStage(0);
		Host.Click(2082);
		Host.Click(6106);
		Host.Click(2202);
		Press(NGUI_IDManager.FindInID<Transform>(2406).GetComponentsInChildren<FriendListSlot>().Single(r => r.m_FriendNameLabel.text == "Climber"), "ClickRequestFriendBtn");
		ComeBackAsGuest();
		Host.Click(6106);
		Host.Click(2203);
		Press(NGUI_IDManager.FindInID<Transform>(2302).GetComponentsInChildren<FriendListSlot>().Single(r => r.m_FriendNameLabel.text == "Walker"), "ClickAddFriendBtn");
		Host.Click(2303);
		Host.Click(2204);

		Host.Click(6110);
		Assert.True(Main.st_ScoreWindow.m_isVisible);
		ScoreSlot[] rows = NGUI_IDManager.FindInID<Transform>(17343).GetComponentsInChildren<ScoreSlot>().Where(s => s.gameObject.activeSelf).ToArray();
		Assert.Equal(new[] { "1 Walker 0", "2 Climber -1" }, rows.Select(r => r.m_RankNumLabel.text + " " + r.m_UserIDLabel.text + " " + r.m_FloorNumLabel.text));
	}

	//==================================================================================================== the back key

	void Back()
	{
		Host.Command("key escape");
	}

	[Fact]
	public void TheBackKeyClosesTheTopWindowFirstAndInTheLobbyAsksToQuit()
	{
		EnterLobby("Leaver");
		Back();
		Assert.True(Main.st_MessageBoxManager.isShow);
		Assert.Equal(ErrorList.GetErrorText(101), Text(ID.LABEL_YES_NO_MSG));
		Back();
		Assert.False(Main.st_MessageBoxManager.isShow);
		Assert.False(UnityEngine.StandIn.Player.QuitRequested);

		// A popup closes before the window it opened from.
		Host.Server.Random = new LowestRolls();
		MakeRunes(1);
		Host.Click(Pets);
		Press(PetRuneSlot(), "OnClick");
		Assert.True(Main.st_PetExpRuneWindow.m_isVisible);
		Back();
		Assert.False(Main.st_PetExpRuneWindow.m_isVisible);
		Assert.True(Main.st_PetWindow.m_isVisible);
		Back();
		Assert.False(Main.st_PetWindow.m_isVisible);

		// The equipment album and its card open over the hero album.
		Host.Click(Equip);
		Host.Click((int)UIID.EquipWindow.SORT_BUTTON1);
		Host.Click(6734);
		Back();
		Assert.False(Main.st_CommonRewardWindow.m_isVisible);
		Back();
		Assert.False(Main.st_EquipWindow.m_isVisible);
		Host.Click(Library);
		Host.Click(9110);
		Press(NGUI_IDManager.FindInID<Transform>(9905).GetComponentsInChildren<EquipAlbumSlot>().Single(s => s.m_pMIX.INDEX == 1000), "ClickBtn");
		Assert.True(Main.st_EquipAlbumInfoWindow.m_isVisible);
		Back();
		Assert.False(Main.st_EquipAlbumInfoWindow.m_isVisible);
		Assert.True(Main.st_EquipListWindow.m_isVisible);
		Assert.True(Main.st_CharListWindow.m_isVisible);
		Back();
		Assert.False(Main.st_EquipListWindow.m_isVisible);
		Assert.True(Main.st_CharListWindow.m_isVisible);
		Back();
		Assert.False(Main.st_CharListWindow.m_isVisible);
		Back();
		Assert.True(Main.st_MessageBoxManager.isShow);
		Host.Click(ID.BTN_YES_NO_YES);
		Assert.True(UnityEngine.StandIn.Player.QuitRequested);
	}
}
