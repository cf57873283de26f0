using UnityEngine;

/// <summary>
/// The battle screen: hero skill buttons and state cards for both sides, princess skills, the
/// player's MP bar, per-hero auto toggles, wave, boss warning, time attack and raid damage, and the
/// boost speed the battle runs at.
/// </summary>
public class StageWindowManager : MonoBehaviour
{
	// Groups 0 to 3 of four heroes each, indexed group * 4 + slot as Stage links them.
	private const int MAX_CHAR_SLOT = 16;
	private const int PRINCESS_SKILL_CNT = 4;
	private const float BOOST_TIME_SCALE = 2f;

	public bool m_isVisible;

	private NGUI_MyPanelManager m_MyPanel;

	// One per hero of the player's own group; IngameSkillSlot.m_AutoToggleIndex points here.
	public UIToggle[] m_AutoToggles = new UIToggle[4];

	// Only the player's own MP is shown.
	public UISlider[] m_MPBar = new UISlider[1];
	public UILabel[] m_MPLabel = new UILabel[1];

	public GameObject m_DropItemShowRoot;

	public float m_CurBoostTimeScale = 1f;

	private IngameSkillSlot[] m_AllySkillSlots = new IngameSkillSlot[MAX_CHAR_SLOT];
	private InGameCharStat[] m_AllyCharStats = new InGameCharStat[MAX_CHAR_SLOT];
	private IngameSkillSlot[] m_EnemySkillSlots = new IngameSkillSlot[MAX_CHAR_SLOT];
	private InGameCharStat[] m_EnemyCharStats = new InGameCharStat[MAX_CHAR_SLOT];

	// Four princess skills per ally group, four for the enemy princess.
	private PrincessSkillSlot[] m_AllyPrincessSkillSlots = new PrincessSkillSlot[4 * PRINCESS_SKILL_CNT];
	private PrincessSkillSlot[] m_EnemyPrincessSkillSlots = new PrincessSkillSlot[PRINCESS_SKILL_CNT];

	private GameObject m_BossWarningRoot;
	private GameObject m_BossSkillRoot;
	private GameObject m_StageIntroRoot;
	private GameObject[] m_IntroTipRoots = new GameObject[2];
	private GameObject m_WaveRoot;
	private UILabel m_WaveLabel;
	private GameObject m_TimeAttackRoot;
	private UILabel m_TimeAttackLabel;
	private UILabel m_RaidDamageLabel;
	private UILabel m_BoostLabel;
	private UILabel m_AllyNameLabel;
	private UILabel m_EnemyNameLabel;
	private GameObject m_EnemyInfoRoot;
	private GameObject m_StageBGRoot;
	private GameObject m_PrincessMPRecoveryEffect;

	private GameObject m_NormalUIRoot;
	private GameObject m_RaidUIRoot;
	private GameObject m_AzitUIRoot;
	private GameObject m_LogBridgeUIRoot;
	private GameObject m_PvPUIRoot;
	private GameObject m_TestTowerUIRoot;

	private float m_WaveShowTime = 2f;
	private float m_IntroTipShowTime = 3f;
	private float m_MPEffectShowTime = 1f;

	private float m_WaveLeftTime;
	private float m_IntroTipLeftTime;
	private float m_MPEffectLeftTime;

	private bool m_guiInit;

	public void InitGUI()
	{
		if (m_guiInit)
		{
			return;
		}
		m_guiInit = true;

		m_MyPanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(16520);

		for (int i = 0; i < m_AutoToggles.Length; i++)
		{
			m_AutoToggles[i] = NGUI_IDManager.FindInID<UIToggle>(16521 + i);
		}

		m_MPBar[0] = NGUI_IDManager.FindInID<UISlider>(16525);
		m_MPLabel[0] = NGUI_IDManager.FindInID<UILabel>(16526);

		m_DropItemShowRoot = NGUI_IDManager.FindInID<Transform>(16527).gameObject;
		m_BossWarningRoot = NGUI_IDManager.FindInID<Transform>(16528).gameObject;
		m_StageIntroRoot = NGUI_IDManager.FindInID<Transform>(16529).gameObject;
		for (int i = 0; i < m_IntroTipRoots.Length; i++)
		{
			m_IntroTipRoots[i] = NGUI_IDManager.FindInID<Transform>(16530 + i).gameObject;
		}
		m_WaveRoot = NGUI_IDManager.FindInID<Transform>(16532).gameObject;
		m_WaveLabel = NGUI_IDManager.FindInID<UILabel>(16533);
		m_TimeAttackRoot = NGUI_IDManager.FindInID<Transform>(16534).gameObject;
		m_TimeAttackLabel = NGUI_IDManager.FindInID<UILabel>(16535);
		m_RaidDamageLabel = NGUI_IDManager.FindInID<UILabel>(16536);
		NGUI_IDManager.SetButtonEvent(16537, gameObject, "ClickBoostBtn");
		m_BoostLabel = NGUI_IDManager.FindInID<UILabel>(16538);
		m_AllyNameLabel = NGUI_IDManager.FindInID<UILabel>(16539);
		m_EnemyNameLabel = NGUI_IDManager.FindInID<UILabel>(16540);
		m_EnemyInfoRoot = NGUI_IDManager.FindInID<Transform>(16541).gameObject;
		m_StageBGRoot = NGUI_IDManager.FindInID<Transform>(16542).gameObject;
		m_PrincessMPRecoveryEffect = NGUI_IDManager.FindInID<Transform>(16543).gameObject;
		m_BossSkillRoot = NGUI_IDManager.FindInID<Transform>(16544).gameObject;

		m_NormalUIRoot = NGUI_IDManager.FindInID<Transform>(16545).gameObject;
		m_RaidUIRoot = NGUI_IDManager.FindInID<Transform>(16546).gameObject;
		m_AzitUIRoot = NGUI_IDManager.FindInID<Transform>(16547).gameObject;
		m_LogBridgeUIRoot = NGUI_IDManager.FindInID<Transform>(16548).gameObject;
		m_PvPUIRoot = NGUI_IDManager.FindInID<Transform>(16549).gameObject;
		m_TestTowerUIRoot = NGUI_IDManager.FindInID<Transform>(16550).gameObject;

		for (int i = 0; i < MAX_CHAR_SLOT; i++)
		{
			m_AllySkillSlots[i] = NGUI_IDManager.FindInID<IngameSkillSlot>(16560 + i);
			m_AllyCharStats[i] = NGUI_IDManager.FindInID<InGameCharStat>(16580 + i);
			m_EnemySkillSlots[i] = NGUI_IDManager.FindInID<IngameSkillSlot>(16600 + i);
			m_EnemyCharStats[i] = NGUI_IDManager.FindInID<InGameCharStat>(16620 + i);
		}

		// The player's own four heroes each follow their auto toggle.
		for (int i = 0; i < m_AutoToggles.Length; i++)
		{
			m_AllySkillSlots[i].m_AutoToggleIndex = i;
		}

		for (int i = 0; i < m_AllyPrincessSkillSlots.Length; i++)
		{
			m_AllyPrincessSkillSlots[i] = NGUI_IDManager.FindInID<PrincessSkillSlot>(16640 + i);
		}

		// The player presses the allies' hero and princess skill buttons; the enemies' only show.
		for (int i = 0; i < MAX_CHAR_SLOT; i++)
		{
			NGUI_IDManager.SetButtonEvent(16560 + i, m_AllySkillSlots[i].gameObject, "ClickBtn");
		}
		for (int i = 0; i < m_AllyPrincessSkillSlots.Length; i++)
		{
			NGUI_IDManager.SetButtonEvent(16640 + i, m_AllyPrincessSkillSlots[i].gameObject, "ClickBtn");
		}
		for (int i = 0; i < m_EnemyPrincessSkillSlots.Length; i++)
		{
			m_EnemyPrincessSkillSlots[i] = NGUI_IDManager.FindInID<PrincessSkillSlot>(16660 + i);
		}

		m_BossWarningRoot.SetActive(false);
		m_StageIntroRoot.SetActive(false);
		HideIntroTips();
		m_WaveRoot.SetActive(false);
		m_TimeAttackRoot.SetActive(false);
		m_PrincessMPRecoveryEffect.SetActive(false);
		UpdateBoostLabel();
	}

	/// <summary>
	/// Opens the battle screen as a battle starts: every side's MP starts over (BattleMPManager.Reset,
	/// from the deck and artifacts Stage has just set).
	/// </summary>
	public void OpenWindow()
	{
		Main.st_BattleMPManager.Reset();
		m_MyPanel.BringIn();
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		m_MyPanel.Dismiss();
		m_isVisible = false;

		m_BossWarningRoot.SetActive(false);
		m_WaveRoot.SetActive(false);
		m_PrincessMPRecoveryEffect.SetActive(false);
		HideIntroTips();
	}

	#region Link units
	public void LinkAllySkillBtn(Heron heron, int index)
	{
		if (index < m_AllySkillSlots.Length)
		{
			m_AllySkillSlots[index].Init(heron);
		}
	}

	public void LinkAllyStateWindow(Heron heron, int index)
	{
		if (index < m_AllyCharStats.Length)
		{
			m_AllyCharStats[index].Init(heron, InGameCharStatOpenType.StageType);
		}
	}

	public void LinkEnemySkillBtn(Heron heron, int index)
	{
		if (index < m_EnemySkillSlots.Length)
		{
			m_EnemySkillSlots[index].Init(heron);
		}
	}

	public void LinkEnemyStateWindow(Heron heron, int index)
	{
		if (index < m_EnemyCharStats.Length)
		{
			m_EnemyCharStats[index].Init(heron, InGameCharStatOpenType.StageType);
		}
	}
	#endregion

	#region Princess skill
	/// <summary>
	/// Fills the group's four princess skill slots from the costume row's skill list; a null row or
	/// a -1 entry leaves the slot hidden.
	/// </summary>
	public void InitAllyPrincessSkill(MaterialMixTable mtPrincess, int group)
	{
		for (int i = 0; i < PRINCESS_SKILL_CNT; i++)
		{
			int slotIndex = group * PRINCESS_SKILL_CNT + i;
			if (slotIndex < m_AllyPrincessSkillSlots.Length)
			{
				m_AllyPrincessSkillSlots[slotIndex].Init(true, group, GetPrincessSkill(mtPrincess, i));
			}
		}
	}

	public void InitEnemyPrincessSkill(MaterialMixTable mtPrincess)
	{
		for (int i = 0; i < PRINCESS_SKILL_CNT; i++)
		{
			m_EnemyPrincessSkillSlots[i].Init(false, 0, GetPrincessSkill(mtPrincess, i));
		}
	}

	private PrincessSkillTable GetPrincessSkill(MaterialMixTable mtPrincess, int index)
	{
		if (mtPrincess == null || index >= mtPrincess.needs_ability.Length)
		{
			return null;
		}
		if (mtPrincess.needs_ability[index] == -1)
		{
			return null;
		}
		return Main.st_GameTableManager.Find_PST_Table(mtPrincess.needs_ability[index]);
	}

	public void ShowPrincessMPRecoveryEffect()
	{
		m_PrincessMPRecoveryEffect.SetActive(true);
		m_MPEffectLeftTime = m_MPEffectShowTime;
	}
	#endregion

	#region Stage type
	public void SetStageTypeNormalUI()
	{
		ShowStageTypeRoot(m_NormalUIRoot, false);
	}

	public void SetStageTypeRaidUI()
	{
		ShowStageTypeRoot(m_RaidUIRoot, false);
		UpdateRaidDamageLabel(0);
	}

	public void SetStageTypeAzitUI()
	{
		ShowStageTypeRoot(m_AzitUIRoot, false);
	}

	public void SetStageTypeLogBridgeUI()
	{
		ShowStageTypeRoot(m_LogBridgeUIRoot, true);
	}

	public void SetStageTypePvPUI()
	{
		ShowStageTypeRoot(m_PvPUIRoot, true);
	}

	public void SetStageTypeTestTowerUI()
	{
		ShowStageTypeRoot(m_TestTowerUIRoot, false);
	}

	/// <summary>
	/// Shows the one root of the stage type; the enemy heroes' cards and skills are shown only
	/// where enemies are other players' heroes.
	/// </summary>
	private void ShowStageTypeRoot(GameObject root, bool showEnemyInfo)
	{
		m_NormalUIRoot.SetActive(m_NormalUIRoot == root);
		m_RaidUIRoot.SetActive(m_RaidUIRoot == root);
		m_AzitUIRoot.SetActive(m_AzitUIRoot == root);
		m_LogBridgeUIRoot.SetActive(m_LogBridgeUIRoot == root);
		m_PvPUIRoot.SetActive(m_PvPUIRoot == root);
		m_TestTowerUIRoot.SetActive(m_TestTowerUIRoot == root);
		m_EnemyInfoRoot.SetActive(showEnemyInfo);
	}

	public void SetNameUI()
	{
		m_AllyNameLabel.text = string.Format("{0}", Main.st_BattleManager.m_EnemyNickName[Main.GROUP_0]);
		m_EnemyNameLabel.text = string.Format("{0}", Main.st_BattleManager.m_EnemyNickName[Main.GROUP_4]);
	}

	/// <summary>
	/// Puts the stage's battle map (prefab BattleMap + map id, as the deck window's preview) behind
	/// the battle.
	/// </summary>
	public void SettingStageBG()
	{
		NGUI_IDManager.ClearSubObj(m_StageBGRoot);

		StageStateTable sst = Main.st_Stage.GetCurStageTable();
		GameObject mapObj = (GameObject)Instantiate(Resources.Load(string.Format("BattleMap{0}", sst.m_iMapDBID)));
		if (mapObj != null)
		{
			Transform tr = mapObj.transform;
			tr.parent = m_StageBGRoot.transform;
			tr.localPosition = Vector3.zero;
			tr.localRotation = Quaternion.identity;
			tr.localScale = Vector3.one;
			mapObj.layer = m_StageBGRoot.layer;
		}
	}
	#endregion

	#region Intro, wave, boss
	public void ShowStageIntro()
	{
		m_StageIntroRoot.SetActive(true);
	}

	public void HideStageIntro()
	{
		m_StageIntroRoot.SetActive(false);
	}

	/// <summary>
	/// Shows tip 0 (the first arena) or tip 1 (the boss's intro skill) for a few seconds.
	/// </summary>
	public void ShowIntroTip(int tipIndex)
	{
		HideIntroTips();
		m_IntroTipRoots[tipIndex].SetActive(true);
		m_IntroTipLeftTime = m_IntroTipShowTime;
	}

	private void HideIntroTips()
	{
		for (int i = 0; i < m_IntroTipRoots.Length; i++)
		{
			m_IntroTipRoots[i].SetActive(false);
		}
		m_IntroTipLeftTime = 0f;
	}

	public void ShowWave(int wave)
	{
		m_WaveLabel.text = string.Format("WAVE {0}", wave);
		m_WaveRoot.SetActive(true);
		m_WaveLeftTime = m_WaveShowTime;
	}

	public void OpenBossWarning()
	{
		m_BossWarningRoot.SetActive(true);
	}

	public void CloseBossWarning()
	{
		m_BossWarningRoot.SetActive(false);
	}

	public void ResetBossSkill()
	{
		m_BossSkillRoot.SetActive(false);
	}
	#endregion

	#region Time attack, raid damage
	/// <summary>
	/// The time-attack clock is shown only in elite dungeons, where Stage counts it down.
	/// </summary>
	public void UpdateTimeAttack(float leftTime)
	{
		m_TimeAttackRoot.SetActive(Main.st_Stage.m_isEliteDungeon);

		int sec = (int)leftTime;
		m_TimeAttackLabel.text = string.Format("{0:00}:{1:00}", sec / 60, sec % 60);
	}

	public void UpdateRaidDamageLabel(long totalDamage)
	{
		m_RaidDamageLabel.text = string.Format("{0:N0}", totalDamage);
	}
	#endregion

	#region Boost speed
	/// <summary>
	/// Switches the battle between normal and boost speed; Stage applies m_CurBoostTimeScale when a
	/// battle starts.
	/// </summary>
	private void ClickBoostBtn()
	{
		if (m_CurBoostTimeScale == 1f)
		{
			m_CurBoostTimeScale = BOOST_TIME_SCALE;
		}
		else
		{
			m_CurBoostTimeScale = 1f;
		}

		if (m_isVisible)
		{
			Time.timeScale = m_CurBoostTimeScale;
		}
		UpdateBoostLabel();
	}

	public void SpeedReset()
	{
		m_CurBoostTimeScale = 1f;
		UpdateBoostLabel();
	}

	private void UpdateBoostLabel()
	{
		m_BoostLabel.text = string.Format("x{0}", m_CurBoostTimeScale);
	}
	#endregion

	void Update()
	{
		if (m_WaveLeftTime > 0f)
		{
			m_WaveLeftTime -= Time.deltaTime;
			if (m_WaveLeftTime <= 0f)
			{
				m_WaveRoot.SetActive(false);
			}
		}

		if (m_IntroTipLeftTime > 0f)
		{
			m_IntroTipLeftTime -= Time.deltaTime;
			if (m_IntroTipLeftTime <= 0f)
			{
				HideIntroTips();
			}
		}

		if (m_MPEffectLeftTime > 0f)
		{
			m_MPEffectLeftTime -= Time.deltaTime;
			if (m_MPEffectLeftTime <= 0f)
			{
				m_PrincessMPRecoveryEffect.SetActive(false);
			}
		}
	}
}
