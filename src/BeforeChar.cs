/*
 * Displays a character's stats before an upgrade and animates them toward new values. SetData
 * copies the needed fields from the given data into its own CharInvenData, spawns the weapon model
 * under the sorting controller and fills the labels. UpdateExp then sets a new experience target,
 * and UpdateGrade previews a raised star grade. Update eases the held experience toward that
 * target each frame, writes it back into the held data and recomputes the stat labels from it, but
 * only while the option window reports IsTutorial as true. CloseWindow clears the spawned model.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BeforeChar : MonoBehaviour {

	/// <summary>
	/// Own instance: SetData assigns fields into it one by one, and Update later overwrites its itt
	/// while animating.
	/// </summary>
	public CharInvenData m_CharInvenData = new CharInvenData();

	public CharStarController m_StarController;
	public InGUICharSortingController m_InGUICharSortingController;
	public UILabel m_AtkLabel;
	public UILabel m_HPLabel;
	public UILabel m_BattlePointLabel;
	
	public UILabel m_CriLabel;

	public UILabel m_LevelLabel;
	public UILabel m_ExpValue;
	public UISlider m_ExpGauge;
	public UILabel m_AddExpLabel;
	public UILabel m_AddMaxLevelLabel;

	public UISprite m_GradeBG;
	public UILabel m_BuffLabel;
	public UISprite m_PassiveIcon;
	public UISprite m_PassiveLevelBG;

	/// <summary>
	/// Experience currently displayed. Update lerps it toward m_AnimDestination and stops once the
	/// two are equal.
	/// </summary>
	private float m_AnimCurrent;
	/// <summary>
	/// Target experience: SetData sets it to the current itt, and UpdateExp sets it to the new
	/// total.
	/// </summary>
	private float m_AnimDestination;
	private int m_AnimCurrentInt;
	/// <summary>
	/// Lerp factor. UpdateExp resets it to 0 and Update adds frame time to it, so it reaches 1
	/// about one second later.
	/// </summary>
	private float m_AnimRatio;
	private int m_AnimPreviousInt;

	/// <summary>
	/// Experience at SetData time. UpdateExp shows the gain measured from this value.
	/// </summary>
	private int m_AnimPreviousExp;

	private float m_AnimDuration = 1f;

	/// <summary>
	/// Call this before UpdateExp or UpdateGrade. It sets the animation start and target to the
	/// same value, so Update changes nothing until a new target arrives.
	/// </summary>
	public void SetData(CharInvenData data)
	{
		m_CharInvenData.its = data.its;
		m_CharInvenData.itt = data.itt;
		m_CharInvenData.iCharStarGrade = data.iCharStarGrade;
		m_CharInvenData.iCharSkillValue = data.iCharSkillValue;
		m_CharInvenData.pWeapon = data.pWeapon;
		m_AnimPreviousInt = (int)data.pWeapon.iweaponCode;
		m_AnimDestination = (int)m_CharInvenData.itt;
		m_AnimCurrent = m_AnimDestination;
		m_AnimPreviousExp = (int)m_CharInvenData.itt;
		m_CharInvenData.iBuffCode = data.iBuffCode;
		m_CharInvenData.iBuffValue = data.iBuffValue;
		m_CharInvenData.itu = data.itu;
		m_CharInvenData.iEvolution_Cnt = data.iEvolution_Cnt;
		m_CharInvenData.iPI_State = data.iPI_State;
		m_CharInvenData.iPassiveListCode = data.iPassiveListCode;

		m_StarController.SetStar((int)m_CharInvenData.iCharStarGrade);

		// Removes any model left from an earlier SetData before the new one is spawned.
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);

		GameObject obj = null;

		// Loads the weapon prefab by its resource path and instantiates it; the cast expects the
		// resource to be a GameObject.
		obj = (GameObject)Instantiate(Resources.Load(m_CharInvenData.pWeapon.szResourcePatch));

		Main.st_CharacterManager.SetWeaponImg(obj, m_CharInvenData);
		
		NGUITools.SetChildLayer(obj.transform, LayerMask.NameToLayer("NGUI"));

		if(obj != null)
		{
			Transform tr = obj.transform;
			// Parents the model under the sorting controller, resets its local transform and
			// copies the controller's layer, so the model sits at the controller's origin.
			tr.parent = m_InGUICharSortingController.gameObject.transform;
			tr.localPosition = Vector3.zero;
			tr.localRotation = Quaternion.identity;
			tr.localScale = Vector3.one;
			tr.gameObject.layer = m_InGUICharSortingController.gameObject.layer;
		}

		m_InGUICharSortingController.Init();

		CharStateValue charStateValue = new CharStateValue();
		// Fills the current and simulated HP and crit values that the labels below compare.
		charStateValue.SetDefaultState(m_CharInvenData, true, 0, false);

		//攻撃力にはとりあえず符与しない値を算出する
		float AtkValue = Main.st_CharacterManager.GetAttackPoint(m_CharInvenData, true);
		// The label shows the second value; when the two differ it adds the gain in green
		// subscript NGUI markup, for example 120 and 150 give "150 (+30)".
		float AtkValueEnchant = Main.st_CharacterManager.GetAttackPoint(m_CharInvenData, false);

		if(AtkValue == AtkValueEnchant)
			m_AtkLabel.text = string.Format("{0:N0}", AtkValue);
		else
			m_AtkLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", AtkValueEnchant, (AtkValueEnchant-AtkValue));
		
		// Same pattern for HP: the simulated value, followed by its gain over the current value.
		if(charStateValue.m_fCur_HP == charStateValue.m_fSumulate_HP)
			m_HPLabel.text = string.Format("{0:N0}", charStateValue.m_fCur_HP);
		else
			m_HPLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", charStateValue.m_fSumulate_HP, (charStateValue.m_fSumulate_HP-charStateValue.m_fCur_HP));
		
		if(m_CriLabel != null)
		{
			if((float)charStateValue.m_iCurbasic_Cri == (float)charStateValue.m_iSimulate_Cri)
				m_CriLabel.text = string.Format("{0:N0}", charStateValue.m_iSimulate_Cri);
			else
				m_CriLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", charStateValue.m_iSimulate_Cri, (float)charStateValue.m_iSimulate_Cri-(float)charStateValue.m_iCurbasic_Cri);
		}
		
		float BattlePoint = Main.st_CharacterManager.GetBattlePoint(m_CharInvenData);
	
		if(m_BattlePointLabel != null)
			m_BattlePointLabel.text = string.Format("{0:N0}", BattlePoint);
		

		//레벨
		int Level = Main.st_CharacterManager.GetLevel((int)m_CharInvenData.itt);
		// The level comes from total experience in itt, and the cap from the star grade.
		int MaxLevel = Main.st_CharacterManager.GetMaxLevel((int)m_CharInvenData.iCharStarGrade);
		if(m_LevelLabel != null)
			m_LevelLabel.text = string.Format("Lv. {0} [00FFFF]/ {1}[-]", Level, MaxLevel);

		//경험치
		int CurExpValue = Main.st_CharacterManager.GetCurLevelExpValue((int)m_CharInvenData.itt);
		int CurMaxExpValue = Main.st_CharacterManager.GetCurLevelMaxExpValue((int)m_CharInvenData.itt);
		if(m_ExpValue != null)
			m_ExpValue.text = string.Format("{0}/{1}", CurExpValue, CurMaxExpValue);
		
		if(m_ExpGauge != null)
			m_ExpGauge.value = Main.st_CharacterManager.GetExpGauge((int)m_CharInvenData.itt);

		// At or above the cap, the numeric progress text is replaced by MAX.
		if(Level >= MaxLevel && m_ExpValue != null)
			m_ExpValue.text = string.Format("MAX");

		m_AddExpLabel.text = string.Empty;
		// The frame sprite name is built from the grade, for example grade 3 gives "box_3grade".
		m_GradeBG.spriteName = string.Format("box_{0}grade", m_CharInvenData.iCharStarGrade);
		m_AddMaxLevelLabel.gameObject.SetActive(false);

		m_BuffLabel.text = string.Empty;
		
		float SumFloat = 0;
		bool IsBuffed = false;

		// There are four buff slots, and a code of -1 marks an empty one. Each filled slot adds
		// its value divided by its table's division value.
		for(int i=0; i<4; i++)
		{
			if((int)m_CharInvenData.iBuffCode[i] != -1)
			{
				IsBuffed = true;

				BuffTable BufTable = Main.st_GameTableManager.m_BUF[(int)m_CharInvenData.iBuffCode[i]];

				if(BufTable != null)
				{
					SumFloat += ((float)(int)m_CharInvenData.iBuffValue[i]/(float)BufTable.iBuffDivisionValue);
				}
			}
		}

		if(IsBuffed)
		{
			// The sum is divided by 4 whatever the number of filled slots, then shown as a
			// percent. For example, one slot with value 80 and division 100 gives 0.8 / 4 * 100 =
			// "20%".
			m_BuffLabel.text = string.Format("{0:N0}%", (SumFloat/4f)*100f) + "\n";
		}

		// Second pass: appends each filled slot's table text, formatted with the raw value, halved
		// for codes 10 to 13.
		for(int i=0; i<4; i++)
		{
			if((int)m_CharInvenData.iBuffCode[i] != -1)
			{
					float Buff = (int)m_CharInvenData.iBuffValue[i];
					
					if((int)m_CharInvenData.iBuffCode[i] == 10 ||
					   (int)m_CharInvenData.iBuffCode[i] == 11 ||
					   (int)m_CharInvenData.iBuffCode[i] == 12 ||
					   (int)m_CharInvenData.iBuffCode[i] == 13)
					{
						// For example, value 30 under code 11 is shown as 15.
						Buff /= 2f;
					}

					m_BuffLabel.text += string.Format(Main.st_GameTableManager.m_BUF[(int)m_CharInvenData.iBuffCode[i]].m_BuffText, Buff) + "\n";
			}
		}

		if(m_PassiveIcon != null)
		{
			// The passive icon is shown only when the code finds a table row, and hidden
			// otherwise.
			PassiveTable pTable = Main.st_GameTableManager.Find_PSV_Table((int)m_CharInvenData.iPassiveListCode);
			
			if(pTable != null)
			{
				// Passive type 1 uses a frame five steps higher: grade 2 gives "box_8grade", while
				// other types give "box_3grade".
				if((int)pTable.iPassiveType == 1)
					m_PassiveLevelBG.spriteName = string.Format("box_{0}grade", ((int)pTable.iPassiveGrade+1+5));
				else
					m_PassiveLevelBG.spriteName = string.Format("box_{0}grade", ((int)pTable.iPassiveGrade+1));
				
				m_PassiveIcon.spriteName = pTable.szSpriteName;
			
				m_PassiveIcon.gameObject.SetActive(true);
			}
			else
			{
				m_PassiveIcon.gameObject.SetActive(false);
			}
		}
	}

	public void CloseWindow()
	{
		// Removes the spawned model and stops the sorting controller.
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);
		m_InGUICharSortingController.Stop();

	}

	/// <summary>
	/// Only sets the target; Update does the per-frame easing. The gain label is measured from the
	/// experience at SetData time, not from an earlier UpdateExp target.
	/// </summary>
	public void UpdateExp(int AfterExp)
	{
		// Level at the previous target, compared with the new target's level.
		int infinityLevel = Main.st_CharacterManager.GetLevel((int)m_AnimDestination);
		int infinityAfterLevel = Main.st_CharacterManager.GetLevel(AfterExp);
		
		// For example, going from level 3 to level 5 gives 2 * 3 + 1 = 7.
		m_AnimDuration = Mathf.Abs(infinityAfterLevel - infinityLevel) * 3f + 1f;
		m_AnimRatio = 0f;
		m_AnimDestination = AfterExp;
		
		if(m_AnimPreviousExp != m_AnimDestination)
		{
			m_AddExpLabel.text = string.Format("+{0:N0}", (m_AnimDestination-m_AnimPreviousExp));
			m_AddExpLabel.gameObject.SetActive(true);
		}
		else
		{
			m_AddExpLabel.text = string.Empty;
			m_AddExpLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Previews a raised grade without changing iCharStarGrade. Stars, max level and frame use the
	/// raised grade, while the stats are recomputed from the unchanged data.
	/// </summary>
	public void UpdateGrade(int AddStarGrade)
	{
		int AfterStarGrade = (int)m_CharInvenData.iCharStarGrade + AddStarGrade;
		
		CharStateValue charStateValue = new CharStateValue();
		charStateValue.SetDefaultState(m_CharInvenData, true, 0, false);

		//공격력 - 일단 무기강화 안해줌.
		
		float AtkValue_AfterCon = Main.st_CharacterManager.GetAttackPoint(m_CharInvenData, true);
		float AtkValueEnchant_AfterCon = Main.st_CharacterManager.GetAttackPoint(m_CharInvenData, false);

		
		if(AtkValue_AfterCon == AtkValueEnchant_AfterCon)
			m_AtkLabel.text = string.Format("{0:N0}", AtkValue_AfterCon);
		else
			m_AtkLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", AtkValueEnchant_AfterCon, (AtkValueEnchant_AfterCon-AtkValue_AfterCon));
		
		if(charStateValue.m_fCur_HP == charStateValue.m_fSumulate_HP)
			m_HPLabel.text = string.Format("{0:N0}", charStateValue.m_fCur_HP);
		else
			m_HPLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", charStateValue.m_fSumulate_HP, (charStateValue.m_fSumulate_HP-charStateValue.m_fCur_HP));
		
		if(m_CriLabel != null)
		{
			if((float)charStateValue.m_iCurbasic_Cri == (float)charStateValue.m_iSimulate_Cri)
				m_CriLabel.text = string.Format("{0:N0}", charStateValue.m_iSimulate_Cri);
			else
				m_CriLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", charStateValue.m_iSimulate_Cri, (float)charStateValue.m_iSimulate_Cri-(float)charStateValue.m_iCurbasic_Cri);
		}

		float BattlePoint = Main.st_CharacterManager.GetBattlePoint(m_CharInvenData);
		
		if(m_BattlePointLabel != null)
			m_BattlePointLabel.text = string.Format("{0:N0}", BattlePoint);

		m_StarController.SetStar(AfterStarGrade);
		
		//레벨
		int Level = Main.st_CharacterManager.GetLevel((int)m_CharInvenData.itt);
		int MaxLevel = Main.st_CharacterManager.GetMaxLevel(AfterStarGrade);
		if(m_LevelLabel != null)
			m_LevelLabel.text = string.Format("Lv. {0} [00FFFF]/ {1}[-]", Level, MaxLevel);
		
		//경험치
		int CurExpValue = Main.st_CharacterManager.GetCurLevelExpValue((int)m_CharInvenData.itt);
		int CurMaxExpValue = Main.st_CharacterManager.GetCurLevelMaxExpValue((int)m_CharInvenData.itt);
		if(m_ExpValue != null)
			m_ExpValue.text = string.Format("{0}/{1}", CurExpValue, CurMaxExpValue);
		
		if(Level >= MaxLevel && m_ExpValue != null)
			m_ExpValue.text = string.Format("MAX");

		m_GradeBG.spriteName = string.Format("box_{0}grade", AfterStarGrade);
	}

	// Update is called once per frame
	void Update () {
		// Animation runs only while IsTutorial is true; otherwise the labels keep their last
		// values.
		if(Main.st_OptionWindow.IsTutorial == false)
			return;

		if(m_AnimCurrent != m_AnimDestination) 
		{
			// Lerps from the current value with a growing factor, so the value approaches the
			// target and lands on it once the factor reaches 1, about one second after UpdateExp.
			m_AnimCurrent = Mathf.Lerp(m_AnimCurrent, m_AnimDestination, m_AnimRatio/1f);
			m_AnimRatio += Time.deltaTime;

			CharStateValue charStateValue = new CharStateValue();
			// Writes the truncated eased value into the held data, so every stat below is computed
			// at that experience.
			m_CharInvenData.itt = (int)m_AnimCurrent;
			charStateValue.SetDefaultState(m_CharInvenData, true, 0, false);

			//공격력 - 일단 무기강화 안해줌.
			
			float AtkValue_AfterCon = Main.st_CharacterManager.GetAttackPoint(m_CharInvenData, true);
			float AtkValueEnchant_AfterCon = Main.st_CharacterManager.GetAttackPoint(m_CharInvenData, false);

			
			if(AtkValue_AfterCon == AtkValueEnchant_AfterCon)
				m_AtkLabel.text = string.Format("{0:N0}", AtkValue_AfterCon);
			else
				m_AtkLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", AtkValueEnchant_AfterCon, (AtkValueEnchant_AfterCon-AtkValue_AfterCon));
			
			if(charStateValue.m_fCur_HP == charStateValue.m_fSumulate_HP)
				m_HPLabel.text = string.Format("{0:N0}", charStateValue.m_fCur_HP);
			else
				m_HPLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", charStateValue.m_fSumulate_HP, (charStateValue.m_fSumulate_HP-charStateValue.m_fCur_HP));
						
			if(m_CriLabel != null)
			{
				if((float)charStateValue.m_iCurbasic_Cri == (float)charStateValue.m_iSimulate_Cri)
					m_CriLabel.text = string.Format("{0:N0}", charStateValue.m_iSimulate_Cri);
				else
					m_CriLabel.text = string.Format("{0:N0} [22ff22][sub](+{1:N0})[-]", charStateValue.m_iSimulate_Cri, (float)charStateValue.m_iSimulate_Cri-(float)charStateValue.m_iCurbasic_Cri);
			}
			
			float BattlePoint = Main.st_CharacterManager.GetBattlePoint(m_CharInvenData);
			
			if(m_BattlePointLabel != null)
				m_BattlePointLabel.text = string.Format("{0:N0}", BattlePoint);

			//레벨
			int Level = Main.st_CharacterManager.GetLevel((int)m_CharInvenData.itt);
			// The cap uses the stored grade, not a grade previewed by UpdateGrade.
			int MaxLevel = Main.st_CharacterManager.GetMaxLevel((int)m_CharInvenData.iCharStarGrade);
			if(m_LevelLabel != null)
				m_LevelLabel.text = string.Format("Lv. {0} [00FFFF]/ {1}[-]", Level, MaxLevel);

			//경험치
			int CurExpValue = Main.st_CharacterManager.GetCurLevelExpValue((int)m_CharInvenData.itt);
			int CurMaxExpValue = Main.st_CharacterManager.GetCurLevelMaxExpValue((int)m_CharInvenData.itt);
			if(m_ExpValue != null)
				m_ExpValue.text = string.Format("{0}/{1}", CurExpValue, CurMaxExpValue);
			
			if(m_ExpGauge != null)
				m_ExpGauge.value = Main.st_CharacterManager.GetExpGauge((int)m_CharInvenData.itt);

			if(Level >= MaxLevel && m_ExpValue != null)
				m_ExpValue.text = string.Format("MAX");
		}
	}
}
