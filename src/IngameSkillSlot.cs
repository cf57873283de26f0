/*
 * Drives one battle skill button for a hero. Init binds the hero, looks up the skill in the hero's
 * fourth skill slot, fills the icon, name and cost labels, and works out which series index the
 * hero's auto flag lives under. Each frame, Update enables the button from the shared MP pool and
 * the cooldown and runs the auto-cast check. Auto then calls ClickBtn, the same entry as a manual
 * press, under its own timing and target rules. ClickBtn checks the game state, the MP, the target
 * and the cooldown, then marks the hero as casting, restarts the cooldown, applies a passive that
 * can waive the MP cost, and takes the MP from the pool.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class IngameSkillSlot : MonoBehaviour
{
    public UIButton m_Btn;
    public UISprite m_SkillSprite;
    public UILabel m_SkillNameLabel;

    public SkillTable m_pSKT;
    public Heron m_pOwner;
    public UISlider m_CoolTimeSlider;

    /// <summary>
    /// Seconds left before the skill can be cast again; at zero or below the cooldown has finished,
    /// and ClickBtn sets it back to m_SkillCoolTime.
    /// </summary>
    public ObscuredFloat m_SkillCoolTimeLeftTime;
    public ObscuredFloat m_SkillCoolTime;
    public UILabel m_NeedMPLabel;

    public GameObject m_DieMaskRoot;

    /// <summary>
    /// Index into the battle manager's per-series auto flags: allies use their group number and
    /// enemies use group + 1, so an ally in group 0 maps to 0 and an enemy in group 0 maps to 1.
    /// </summary>
    int m_iSeriesGroupIndex;

    /// <summary>
    /// Countdown for the auto-cast check, so Auto acts only at intervals instead of every frame.
    /// </summary>
    private float m_delta = 0.1f;
    /// <summary>
    /// When not -1, auto-casting also needs the stage window's toggle at this index to be on.
    /// </summary>
    public int m_AutoToggleIndex = -1;

    void Awake()
    {

    }

    public void Init(Heron owner)
    {
        m_pOwner = owner;
        if (m_pOwner != null)
        {
            m_iSeriesGroupIndex = 0 + m_pOwner.m_iGroup;
            if (m_pOwner.m_isAlly == false) m_iSeriesGroupIndex = 1 + m_pOwner.m_iGroup;
            // Marks the owner as having a skill button bound to it.
            m_pOwner.m_isUseSkillBtn = true;

            // The skill always comes from the fourth entry of the character's skill index array.
            int b = m_pOwner.m_pCUT.m_pCHT.m_iSkillIndex[3];

            
            m_pSKT = Main.st_GameTableManager.Find_SKT_Table(b);
            ObscuredFloat skillCost = m_pOwner.m_HeronBm.m_SkillCost;

            if (m_pSKT != null)
            {

                // Cost is shown with one decimal, so 2.5 appears as "2.5".
                m_NeedMPLabel.text = string.Format("{0:F1}", skillCost);
                m_Btn.normalSprite = m_pSKT.m_IconName;
                m_Btn.hoverSprite = m_pSKT.m_IconName;
                m_SkillSprite.spriteName = string.Format("{0}", m_pSKT.m_IconName);

                // An empty icon name falls back to the placeholder sprite; the button's own
                // sprites keep the empty name.
                if (m_pSKT.m_IconName == string.Empty)
                {
                    m_SkillSprite.spriteName = string.Format("skill_icon_empty");
                }

                m_SkillNameLabel.text = m_pSKT.m_Name[(int)Main.st_UserData.m_LanguageIdx];
                m_SkillCoolTimeLeftTime = 0.0f;

                m_CoolTimeSlider.gameObject.SetActive(true);


            }
            else
            {
                m_NeedMPLabel.text = string.Format("");
                m_SkillNameLabel.text = string.Empty;
                m_Btn.isEnabled = false;
                m_CoolTimeSlider.gameObject.SetActive(false);

            }
        }
        else
        {
            m_NeedMPLabel.text = string.Format("");
            m_SkillSprite.spriteName = string.Format("skill_icon_empty");
            m_SkillNameLabel.text = string.Empty;
            m_Btn.isEnabled = false;
            m_CoolTimeSlider.gameObject.SetActive(false);
        }

        m_DieMaskRoot.SetActive(false);
    }

    /// <summary>
    /// Shared by manual presses and Auto, and it casts only when the stage is playing, the owner is
    /// not already casting, MP is sufficient, a required target exists and the cooldown has
    /// finished.
    /// </summary>
    public void ClickBtn()
    {

        if (Main.st_Stage.GetState() != GAMEROOMSTATE.PLAYING)
        {       
            return;
        }

        if (m_pOwner == null)
        {
            return;
        }

        if (m_pOwner.m_UseSkillOn == true)
        {
            return;
        }

        m_SkillCoolTime = m_pOwner.m_HeronBm.m_SkillCoolTime;
        ObscuredFloat skillCost = m_pOwner.m_HeronBm.m_SkillCost;

        // MP is checked against the cost minus 0.5, so a 3.0 cost passes with 2.5 MP in the pool,
        // and the full cost is still subtracted below.
        if (Main.st_BattleMPManager.isMpEnough(m_pOwner.m_isAlly, m_pOwner.m_iGroup, skillCost - 0.5f))
        {

            bool isSkill = true;

            Heron serchedHeron;
            // The target search runs for every skill, but a missing target blocks the cast only
            // when the skill's search type is not None.
            serchedHeron = Main.st_BattleManager.SerchTarget(m_pSKT.m_SearchTargetType, m_pOwner, true);

            if (m_pSKT.m_SearchTargetType != SearchTargetType.None)
            {
                if (serchedHeron == null)
                {
                    isSkill = false;
                }
            }

            // 스킬의 쿨타임이 끝났고...
            if (m_SkillCoolTimeLeftTime <= 0.0f )
            {
                if (isSkill)
                {


                    // Marks the owner as casting, which blocks further presses until that flag is
                    // cleared.
                    m_pOwner.m_UseSkillOn = true;
                    m_SkillCoolTimeLeftTime = m_SkillCoolTime;

                    PassiveTable psvPassiveTable = Main.st_GameTableManager.Find_PSV_Table(m_pOwner.m_pCUT.m_iPassiveIndex);

                    // Checks both passive entries; a no-MP counter passive whose counter has
                    // reached its threshold resets the counter, sets this cast's cost to zero and
                    // shows the passive description as floating text over the owner.
                    for (int i = 0; i < 2; ++i)
                    {
                        if (psvPassiveTable != null)
                        {
                            PassiveArrayType passiveType = (PassiveArrayType)psvPassiveTable.m_iTypeArray[i];
                            {
                                if (passiveType == PassiveArrayType.nCountSkillNoMP)
                                {
                                    if (m_pOwner.m_iPassiveNoMPSkillAttackCnt >= psvPassiveTable.m_iValueArray[i])
                                    {
                                        m_pOwner.m_iPassiveNoMPSkillAttackCnt = 0;
                                        skillCost = 0.0f;

										string damNum = string.Format( "{0}", psvPassiveTable.m_Desc[(int)Main.st_UserData.m_LanguageIdx]); 

                                        Main.st_DamageNumManager.CreateDamageNumETC(damNum, m_pOwner);
                                    }
                               }
                       
                            }
                               
                        }

                    }

                    // The cost is taken out by adding its negative to the pool of the owner's side
                    // and group.
                    Main.st_BattleMPManager.AddMP(m_pOwner.m_isAlly, m_pOwner.m_iGroup, -skillCost);

                    // 헤븐패스 스킬사용 갯수
                    if (m_pOwner.m_iGroup == 0 && m_pOwner.m_isAlly == true)
                    {
                        // Adds one to achievement counter 5 only for the ally in group 0.
                        Main.st_AchievementListWindow.AddAchievementCnt(5, 1);
                    }
                }
             }
           
        }
    
    }

    void Start() { }

    /// <summary>
    /// Called from Update only while MP is sufficient; after each wait the next check comes 1.5
    /// seconds later in Normal stages and 0.1 seconds later in other stages.
    /// </summary>
    void Auto()
    {
        m_delta -= Time.deltaTime;

        if (m_delta > 0.0f)
            return;

        if (Main.st_Stage.m_StageType == StageType.Normal)
        {
            m_delta = 1.5f;
        }
        else
        {
            m_delta = 0.1f;
        }
        // 시리즈가 Auto 눌린 시리즈 인지 체크 ....
        bool autoOn = Main.st_BattleManager.SerieseAutoOn[m_iSeriesGroupIndex];
        if(!autoOn)
        {
            return;
        }

        if ( m_AutoToggleIndex != -1)
        {
            if (Main.st_StageWindowManager.m_AutoToggles[m_AutoToggleIndex].value == false)
            {
                return;
            }
        }

        switch (m_pSKT.m_SearchTargetType)
        {
            // Skills aimed at the weakest ally fire only when that ally is below 20% HP, for
            // example 150 of 1000 HP is 0.15 and casts; they never reach the enemy-count check.
            case SearchTargetType.WeekAlly:
                {
                    Heron weekAlly =  Main.st_BattleManager.SearchWeekAllyTarget(m_pOwner, false);
                    if (weekAlly != null)
                    {
                        float per = (float)weekAlly.m_HeronBm.m_fHP / (float)weekAlly.m_HeronBm.m_fMaxHP;

                        if (per < 0.2f)
                        {
                            ClickBtn();
                        }
                    }
                }
                return;
        }

        // 적의 갯수를 체크해서 지정된 갯수보다 더 많으면 스킬을 사용한다...
        {
            // Counts enemies the skill could hit, and any count of one or more triggers a cast.
            int count = Main.st_BattleManager.GetMultiSkillTargetInEnemyCnt(m_pOwner, m_pSKT);
            if (count >= 1)
            {
                // WeekAlly skills return above, so only other skills reach this call.
                ClickBtn();
            }
        }

    }

    /// <summary>
    /// Everything stops while the stage window is hidden or no owner or skill is bound.
    /// </summary>
    void Update()
    {
        if (!Main.st_StageWindowManager.m_isVisible) return;

        if (m_pOwner == null)  return;
        
        if (m_pSKT == null) return;

        // On death the button is disabled, the slider is filled and the mask shown, and clearing
        // m_pOwner makes every later frame return at the null check.
        if (m_pOwner.isDie())
        {
            m_Btn.isEnabled = false;
            m_CoolTimeSlider.value = 1f;
            m_pOwner = null;

            m_DieMaskRoot.SetActive(true);
            return;
        }
        
        ObscuredFloat skillCost = m_pOwner.m_HeronBm.m_SkillCost;

        // Uses the same minus-0.5 margin as ClickBtn, so the button is enabled and auto-casting
        // runs under the same MP rule.
        if (Main.st_BattleMPManager.isMpEnough(m_pOwner.m_isAlly, m_pOwner.m_iGroup, skillCost - 0.5f))
        {
            m_Btn.isEnabled = true;
            Auto();

        }
        else
        {
            m_Btn.isEnabled = false;
        }

        // A running cooldown disables the button even when MP is sufficient.
        if (m_SkillCoolTimeLeftTime > 0.0f)
        {
            m_Btn.isEnabled = false;
        }
        
        // The timer keeps decreasing below zero once it is past, and the slider shows the
        // remaining time divided by 2, so 1 second left gives 0.5.
        m_SkillCoolTimeLeftTime -= Time.deltaTime;
        m_CoolTimeSlider.value = m_SkillCoolTimeLeftTime / 2.0f;
    }

 }
