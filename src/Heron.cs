/*
 * Drives one combat unit on the battlefield: it builds the unit's sprite, places it in a formation
 * row, runs a per-frame state machine in LateUpdate, and resolves incoming hits and heals. Init
 * fills m_StateValue from the hero record, registers bosses with the battle manager, then builds
 * the sprite and the start position. LateUpdate then walks the unit toward its front line or home,
 * picks an attack or skill on a timer, and parks it in m_AttackData until AttackEvent hands it to
 * the arrow manager. Incoming AttackData goes through AddDamage, which applies element, passive,
 * rune, special-weapon and pet modifiers before calling AddHP, which handles death and rune
 * revival. The row counters in the static s_PosLineCounts are shared by every instance, so spawn
 * order decides each unit's row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Heron : MonoBehaviour {

    #region Member Variable

    /// <summary>
    /// In-use flag for pooling; Disable clears it, and no method here sets it back to true except
    /// through the m_bInUse alias.
    /// </summary>
    public bool m_isActive;
    /// <summary>
    /// Side of the unit; it decides facing, spawn side, HP bar colours, and whether a hit from
    /// another unit heals (same side and same group) or damages.
    /// </summary>
    public bool                 m_isAlly;
    /// <summary>
    /// Group number; with the side it selects the four-entry block m_iGroup * 4 to m_iGroup * 4 + 3
    /// in the battle manager's character lists, the pet slot and the MP pool.
    /// </summary>
    public int                  m_iGroup;

    public CharInvenData        m_CharData;
    public ArmyType             m_ArmyType;

    /// <summary>
    /// Skill ids per slot, replaced by the table's array in Init; slots 0–2 are normal attacks,
    /// slot 3 is the skill, and -1 marks an empty slot that GetSkillArrayIndex falls back from to
    /// slot 0.
    /// </summary>
    private int[]       m_SkillIDs = new int[4];

    public CharStateValue       m_StateValue = new CharStateValue();
    private bool                m_isInit                 = true;

    private Transform           m_Transform;

    /// <summary>
    /// Set by AddHP when HP reaches 0 and by Disable; AddDamage ignores every hit while it is true,
    /// and FlashSprites and SortSprite read it to keep the dead look.
    /// </summary>
    private ObscuredBool        m_isDead;

    /// <summary>
    /// Seconds spent in the Die state; an enemy is disabled once this passes 10.
    /// </summary>
    private float               m_fDieTime;

    /// <summary>
    /// Home position as an offset from the ally front line; MoveToBasePos adds m_fCurAllyFrontLine
    /// to its x each frame, so the home moves with the line.
    /// </summary>
    public Vector3              m_BasePos;
    /// <summary>
    /// Read by the LateUpdate switch; change it through SetState so m_isStateChanged is raised
    /// together with it.
    /// </summary>
    public HeronState           m_CurState;

    /// <summary>
    /// True from the frame an attack starts until AttackEndEvent, a cancel, a sleep or a stun
    /// clears it; while true no new attack is chosen and unforced SetAnimation calls are ignored.
    /// </summary>
    public ObscuredBool         m_isAttcking        = false;

    /// <summary>
    /// One-shot flag that the current state's case clears on its next frame; the Die case uses it
    /// to run its setup only once.
    /// </summary>
    private bool                m_isStateChanged = true;

    /// <summary>
    /// Critical hits already blocked in this life; AddDamage compares it with the summed
    /// CriticalDefence limit.
    /// </summary>
    private int                 m_iCriDefenceCnt                 = 0;

    /// <summary>
    /// Counts down every LateUpdate; while it is above 0 the rest of LateUpdate is skipped. The
    /// sleep and stun procs in AddDamage set it back to 1 s.
    /// </summary>
    public ObscuredFloat        m_StunTime          = 1.0f;

    private OtherStateManager   m_OtherStateManager;

    /// <summary>
    /// Twenty one-second reservation timers in each array; the Get…Index methods claim a free slot
    /// and LateUpdate counts them down. Init clears only the normal array.
    /// </summary>
    private float[]             m_DamageSpaceCoolTimes     = new float[20];
    private float[]             m_CriDamageSpaceCoolTimes  = new float[20];

    //------------------------
    // Skill Set
    //------------------------

    public ObscuredBool         m_UseSkillOn = false;
    public float                m_SkillBugWaitTime = 999999.0f;

    public GameObject            m_CharSpriteRoot;
    public Animator              m_Animator;

    /// <summary>
    /// Added to the Animator's object in InitCharSprite and given this unit through SetParentHeron.
    /// </summary>
    public HeronAniEventTrigger  m_HeronAniEventTrigger;

    public EffectPack            m_HitEffectPack;
    public EffectPack            m_PrincessEffectPack;

    /// <summary>
    /// Seconds left before the next attack may start; reloaded from AttackSpeed divided by the
    /// artifact speed buff each time an attack is picked.
    /// </summary>
    public ObscuredFloat         m_fAttackInterval   = 1.0f;
    /// <summary>
    /// Counts skill attacks (slot 3) started since the last Enable.
    /// </summary>
    public ObscuredInt           m_iPassiveNoMPSkillAttackCnt = 0;

    /// <summary>
    /// The attack chosen in LateUpdate and waiting for AttackEvent; AttackEvent and the immediate
    /// kind-0 path both set it to null after firing, and while it is null AttackEvent fires
    /// nothing.
    /// </summary>
    AttackData                  m_AttackData;

    private float               m_fRate = 1.0f;

    //------------------------
    // Render
    //------------------------

    private Renderer[]          m_Renderers;
    /// <summary>
    /// Parallel to m_Renderers: each index holds that renderer's transform, its starting local
    /// position and its original sortingOrder; entries stay unset where a princess renderer was
    /// nulled.
    /// </summary>
    private Transform []        m_RendererTransforms;
    private Vector3[]           m_RendererBasePos;
    private int[]               m_RendererSortingOrders;

    //------------------------
    // HP Bar
    //------------------------

    public ObscuredBool         m_isUseSkillBtn;
    
    public GameObject            m_HPBarRoot;
    public UISlider              m_HPBar;
    public UISprite              m_HPBarBg;
    public UISprite              m_HPBarForeground;
    public int                   m_iHPBarHeight;

    public UIPanel              m_SkillTextPanel;
    public UILabel              m_SkillTextLabel;

    public UILabel              m_LevelLabel;
    public UILabel              m_CurHPLabel;

    /// <summary>
    /// Raised when a boss skill is cancelled; the next AttackEvent consumes it and returns without
    /// firing.
    /// </summary>
    public ObscuredBool         m_CancelSkill;

    public UISprite             m_ElementsTypeSprite;

    //------------------------
    // MoveAble 
    //------------------------

    private bool               m_isHitMoving;
    /// <summary>
    /// Hysteresis state for MoveAbleMove: while it is set the unit keeps walking until within 10 of
    /// its front line; once cleared it waits until the gap exceeds 50.
    /// </summary>
    private bool               m_isMovingToFront;

    /// <summary>
    /// Countdown in seconds; when SortSprite sees it below 0, it snaps every renderer back to its
    /// recorded local position and reloads 60.
    /// </summary>
    private float              m_fResetPosTime = 60.0f;
    /// <summary>
    /// Counts down in LateUpdate, but not while stunned; a random skill pick needs it below 0 and
    /// resets it to 3.
    /// </summary>
    private float              m_fSkillCoolTime = 3.0f;
    /// <summary>
    /// Lets the intro tip and MP grant in LateUpdate run once per instance; Enable does not reset
    /// it.
    /// </summary>
    private bool               m_isFirstIntroSkill = true;
    private Vector3            m_PrevPos;

    /// <summary>
    /// Slot of the attack in progress, -1 after AttackEvent or a cancel; AddDamage cancels a boss
    /// skill only while this is 3.
    /// </summary>
    private int                m_iCurSkillIndex;

    /// <summary>
    /// Static row counters shared by every Heron: outside raids, index 0 serves allies and index 5
    /// serves enemies; raids use (int)m_ArmyType, plus 5 for enemies, which must stay below 10.
    /// </summary>
    static int[]        s_PosLineCounts = new int[10];

    #endregion

    #region None Skill Text

    /// <summary>
    /// Pops the skill name above the unit: the panel's Y scale grows from 0 to 1 over 0.1 s, and
    /// after 1 s disapear fades it out.
    /// </summary>
    void ShowSkillText(SkillTable skill) {
        if(skill.BODY_COPY_COLOR.a == 0) return; // 하트 0 0 0 이면 이스킬에는 텍스트를 띄우지 않는다.

        // Kind 1 always shows the fixed warning instead of the skill's text.
        if(m_CharData.charTable.Kind == 1) // 몬스터
            m_SkillTextLabel.text	= "WARNING!!";
        else
            m_SkillTextLabel.text	= skill.SKILL_NAME[Main.st_UserData.m_LanguageIdx];

		// The label takes both colours from the skill row: BODY_COPY_COLOR for the text and
		// BODY_CHANGE_COLOR for its effect colour.
		m_SkillTextLabel.color    = skill.BODY_COPY_COLOR;
		m_SkillTextLabel.effectColor    = skill.BODY_CHANGE_COLOR;

		// Starting at zero Y scale lets the tween below grow the panel open; alpha is set back to
		// 1 because disapear leaves it at 0.
		m_SkillTextPanel.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
		m_SkillTextPanel.gameObject.SetActive(true);
		m_SkillTextPanel.alpha = 1.0f;

		LeanTween.scaleY(m_SkillTextPanel.gameObject, 1.0f, 0.1f).setEase(LeanTweenType.easeInQuart).setLoopClamp().setRepeat(1);
		LeanTween.delayedCall(gameObject, 1.0f, disapear);
    }

    /// <summary>
    /// Fades the panel alpha from 1 to 0 over 0.25 s and deactivates the panel when done;
    /// ShowSkillText schedules it 1 s after opening.
    /// </summary>
    void disapear() {
		LeanTween.value(gameObject, 1f, 0f, 0.25f).setOnUpdate((float value)=>{
			m_SkillTextPanel.alpha = value;
		}).setEase(LeanTweenType.easeInSine).setOnComplete(()=> {
			m_SkillTextPanel.gameObject.SetActive(false);
		});
    }

    #endregion

    #region Life

    /// <summary>
    /// Refreshes the whole HP bar, not only its height: position, fill, HP text, level colour,
    /// element icon and visibility. Init calls it after SetDefaultState has filled the stats.
    /// </summary>
    public void UpdateHPBarHeight() {
            Vector3 pos      = m_HPBarRoot.transform.localPosition;
            // The bar sits 50 above the table's HPBarHeight; for example, 120 puts it at y = 170.
            pos.y    = m_CharData.charTable.HPBarHeight + 50;
            m_HPBarRoot.transform.localPosition = pos;

            // MaxHP must be non-zero, or the slider gets NaN.
            m_HPBar.value           = (float)(m_StateValue.HP / m_StateValue.MaxHP);

            // N0 prints HP with group separators and no decimals, e.g. 12345.6 becomes "12,346" in
            // a culture that uses commas.
            m_CurHPLabel.text = string.Format("{0:N0}", m_StateValue.HP);
            // Enemy levels are coloured by GetLevelDiffEnemyLevelColor from their level; ally
            // levels are always white.
            if(m_isAlly) m_LevelLabel.color = Color.white;
            else m_LevelLabel.color = CommonFuctions.GetLevelDiffEnemyLevelColor(m_StateValue.Level);

            if(m_ElementsTypeSprite != null)
            {
                    // Elements 0–4 map to sprites ui_attribute_1 to ui_attribute_5; any other
                    // value leaves the previous sprite in place.
                    switch(m_CharData.charTable.Element)
                    {
                    case 0:
                        m_ElementsTypeSprite.spriteName  = "ui_attribute_1";
                        break;
                    case 1:
                        m_ElementsTypeSprite.spriteName = "ui_attribute_2";
                        break;
                    case 2:
                        m_ElementsTypeSprite.spriteName = "ui_attribute_3";
                        break;
                    case 3:
                        m_ElementsTypeSprite.spriteName = "ui_attribute_4";
                        break;
                    case 4:
                        m_ElementsTypeSprite.spriteName = "ui_attribute_5";
                        break;
                    }
            }

            // Princess and Pet units never show an HP bar.
            if(m_ArmyType == ArmyType.Princess || m_ArmyType == ArmyType.Pet) {
                m_HPBarRoot.SetActive(false);
            } else {
                m_HPBarRoot.SetActive(true);
            }
    }

    /// <summary>
    /// Claims the first damage-number slot whose timer is 0 or less, reserves it for 1 s and
    /// returns its index. When all 20 are busy it returns 1 without reserving anything, so several
    /// callers can get slot 1 at once.
    /// </summary>
    public int GetEmptyDamageSpaceIndex() {
        for(int i = 0; i < m_DamageSpaceCoolTimes.Length; i++) {
            if(m_DamageSpaceCoolTimes[i] <= 0) {
                m_DamageSpaceCoolTimes[i] = 1;
                return i;
            }

        }

        return 1;
    }

    /// <summary>
    /// Ages every slot by the frame time and clamps at 0; LateUpdate runs it each frame, stunned or
    /// not, so a slot claimed with 1 frees after about one second.
    /// </summary>
    void UpdateEmptyDamageSpaceCoolTime() {
        for(int i = 0; i < m_DamageSpaceCoolTimes.Length; i++) {
            m_DamageSpaceCoolTimes[i] -= Time.deltaTime;
            if(m_DamageSpaceCoolTimes[i] <= 0) {
                m_DamageSpaceCoolTimes[i] = 0;
            }
        }
    }

    /// <summary>
    /// Same claim rule as GetEmptyDamageSpaceIndex for the critical-number slots, including the
    /// fallback to 1.
    /// </summary>
    public int GetEmptyCriDamageSpaceIndex() {
        for(int i = 0; i < m_CriDamageSpaceCoolTimes.Length; i++) {
            if(m_CriDamageSpaceCoolTimes[i] <= 0) {
                m_CriDamageSpaceCoolTimes[i] = 1;
                return i;
            }

        }

        return 1;
    }

    /// <summary>
    /// Critical counterpart of UpdateEmptyDamageSpaceCoolTime, also run each LateUpdate before the
    /// stun check.
    /// </summary>
    void UpdateEmptyCriDamageSpaceCoolTime() {
        for(int i = 0; i < m_CriDamageSpaceCoolTimes.Length; i++) {
            m_CriDamageSpaceCoolTimes[i] -= Time.deltaTime;
            if(m_CriDamageSpaceCoolTimes[i] <= 0) {
                 m_CriDamageSpaceCoolTimes[i] = 0;
             }
        }
    }

    /// <summary>
    /// Caches the transform once; every method here moves the unit through m_Transform, so Awake
    /// must have run before Init or LateUpdate.
    /// </summary>
    void Awake() {
        m_Transform = transform;
    }

    /// <summary>
    /// Resets per-spawn combat state for a pooled unit: death, timers, attack flags and skill
    /// flags, and hides leftover skill text. It does not touch stats, position, m_isActive or
    /// m_StunTime.
    /// </summary>
    public void Enable() {
        m_fResetPosTime = 60.0f;
        m_isInit                 = true;
        m_iCriDefenceCnt                 = 0;
        m_iPassiveNoMPSkillAttackCnt = 0;
        m_CancelSkill = false;
        m_isUseSkillBtn = false;
        m_isDead               = false;
        m_fDieTime               = 0f;
        m_CurState          = HeronState.None;
        m_isStateChanged                 = true;
        m_isAttcking        = false;
        m_isUseSkillBtn     = false;
        m_UseSkillOn        = false;
        m_SkillBugWaitTime  = 999999.0f;
        m_fAttackInterval   = 1.0f;
        m_SkillTextPanel.alpha        = 0f;
    }

    /// <summary>
    /// Takes the unit out of play: marks it unused and dead, sets the state to None, stops both
    /// effect packs and deactivates the GameObject, after which Unity no longer calls LateUpdate on
    /// it.
    /// </summary>
    public void Disable() {
        m_isActive = false;

        m_isDead = true;

        SetState(HeronState.None);

        m_HitEffectPack.StopEffects();
        m_PrincessEffectPack.StopEffects();

        gameObject.SetActive(false);
    }

    public bool isDie() {
        return m_isDead;
    }

    #endregion

    #region Set and Init

    /// <summary>
    /// Rebuilds the visual: it clears the old child of m_CharSpriteRoot, instantiates the costume
    /// prefab if the record has a costume and the character prefab otherwise, and applies the
    /// weapon image. It then caches the renderers, sets the normal material, wires the animation
    /// event trigger and reparents the object with an identity local transform.
    /// </summary>
    void InitCharSprite() {
        NGUI_IDManager.ClearSubObj(m_CharSpriteRoot);

        GameObject charObj = null;
        if(m_CharData.CostumeTable != null) charObj = (GameObject)Instantiate(Resources.Load(m_CharData.CostumeTable.m_PrefabName));  // 복장 바꾸기
        else charObj = (GameObject)Instantiate(Resources.Load(m_CharData.charTable.CharPrefabPath)); // 복장이 없다면 기본 모습으로.

        Main.st_CharacterManager.SetWeaponImg(charObj, m_CharData);

        // Passing true includes inactive children, so renderers hidden at load are still sorted
        // and recoloured.
        m_Renderers = charObj.GetComponentsInChildren<Renderer>(true);

        m_RendererSortingOrders = new int[m_Renderers.Length];
        m_RendererTransforms = new Transform[m_Renderers.Length];
        m_RendererBasePos = new Vector3[m_Renderers.Length];

        // For a princess, only renderers whose name contains "princess" are kept; the rest become
        // null, and every later loop must skip null entries (SortSprite does, and ChangeMaterial
        // returns early for Princess).
        for(int i = 0; i < m_Renderers.Length; i++) {
            if(m_ArmyType == ArmyType.Princess) {
				if(!m_Renderers[i].name.Contains("princess")) {
					m_Renderers[i] = null;
					continue;
				} 
			}

            // The original sortingOrder is saved for the z offset in SortSprite, then each
            // renderer is set to 1, so draw order comes from depth.
            m_RendererSortingOrders[i]     = m_Renderers[i].sortingOrder;
            m_RendererTransforms[i]     = m_Renderers[i].transform;
            m_RendererBasePos[i]     = m_Renderers[i].transform.localPosition;

            m_Renderers[i].sortingOrder = 1;
        }

        ChangeMaterial(Main.st_BattleManager.m_NorMaterial);

        m_Animator = charObj.GetComponentInChildren<Animator>();

        // The trigger lives on the Animator's object so its animation events can reach this unit
        // through SetParentHeron.
        m_HeronAniEventTrigger = m_Animator.gameObject.AddComponent<HeronAniEventTrigger>();
        m_HeronAniEventTrigger.SetParentHeron(this);
        
        if(charObj != null) {
            Transform charTransform = charObj.transform;

            charTransform.parent            = m_CharSpriteRoot.transform;
            charTransform.localPosition     = Vector3.zero;
            charTransform.localRotation     = Quaternion.identity;
            charTransform.localScale        = Vector3.one;
        }

		// Scale is reset first so a pooled unit doesn't keep an earlier boss scale; only a raid
		// boss is enlarged, to 1.5 on X and Y.
		m_Transform.localScale = new Vector3(1f, 1f, 1f);

		if(Main.st_Stage.m_StageType == StageType.Raid) {
			if(m_StateValue.IsBoss) m_Transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        } else {
			if(m_StateValue.IsBoss) m_Transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Chooses the home offset by army type and side and the spawn position: x from the stage type
    /// and current front line, y from a shared row counter. It also turns and colours the HP bar
    /// and sets the level text.
    /// </summary>
    void SetBasePos() {
        int    sideOffset        = 0;
        if(!m_isAlly) sideOffset = 5;

        float posY = 0;

        if(Main.st_Stage.m_StageType == StageType.Raid) { // 레이드는 이렇게 처리
            // Each army type has its own raid counter per side; it cycles through 1 up to the
            // group count and then 0. With m_iCurAllyGroup = 1, the first ally of a type gets
            // counter 1 (y = -75) and the next gets 0 (y = -15).
            int lineIndex   = (int)m_ArmyType + sideOffset;
            s_PosLineCounts[lineIndex]++;
            if(m_isAlly) {
                if(s_PosLineCounts[lineIndex] >= Main.st_BattleManager.m_iCurAllyGroup + 1) {
                    s_PosLineCounts[lineIndex] = 0;
                }
            } else {
                if(s_PosLineCounts[lineIndex] >= Main.st_BattleManager.m_iCurEnemyGroup + 1) {
                    s_PosLineCounts[lineIndex] = 0;
                }
            }
            posY = -15.0f - (s_PosLineCounts[lineIndex] * 60.0f);
        } else {  // 일반 맵은 이렇게
	        // Outside raids one counter per side cycles 1, 2, 3, 0, giving y = 0, 20, 40, -20 for
	        // successive spawns.
	        s_PosLineCounts[sideOffset]++;
	        if(s_PosLineCounts[sideOffset] >= 4) {
				s_PosLineCounts[sideOffset] = 0;
	        }

	        posY = -20.0f + (s_PosLineCounts[sideOffset] * 20.0f);

		}

        // Pets always sit at y = 250, whatever row they drew; the counter still advances.
        if(m_ArmyType == ArmyType.Pet) {
            posY = 250.0f;
        }

		// Ally homes run from -121 for knights back to -422 for the princess; enemy homes use
		// another order, with knights at -372 and healers at -121.
		if(m_isAlly) {
            switch(m_ArmyType)
            {
            case ArmyType.Knight:
                m_BasePos   = new Vector3(-121.0f , 0 , 0.0f);
                break;
            case ArmyType.Magician:
                m_BasePos   = new Vector3(-200.0f , 0 , 0.0f);
                break;
            case ArmyType.Archer:
                m_BasePos   = new Vector3(-289.0f , 0 , 0.0f);
                break;
            case ArmyType.Healer:
                m_BasePos   = new Vector3(-372 , 0 , 0.0f);
                break;
            case ArmyType.Princess:
                m_BasePos   = new Vector3(-422.0f , 0 , 0.0f);
                break;
            case ArmyType.Pet:
                m_BasePos   = new Vector3(-380.0f , 0 , 0.0f);
                break;
            }

			// Allies spawn 660 left of the front line, or 1460 in raids; PVP and LogBridge set 660
			// again after that check.
			if(Main.st_Stage.m_StageType == StageType.Raid)
				m_Transform.localPosition = new Vector3(-1460.0f + Main.st_BattleManager.m_fCurAllyFrontLine, posY, 0.0f);
            else
                m_Transform.localPosition = new Vector3(-660.0f + Main.st_BattleManager.m_fCurAllyFrontLine, posY, 0.0f);

            if(Main.st_Stage.m_StageType == StageType.PVP || Main.st_Stage.m_StageType == StageType.LogBridge) {
                m_Transform.localPosition = new Vector3(-660.0f + Main.st_BattleManager.m_fCurAllyFrontLine, posY, 0.0f);
            }

            // Allies keep the skill text and HP bar unrotated; only allies get the fixed
            // skill-text offset.
            m_SkillTextLabel.transform.localEulerAngles	    = new Vector3(0f, 0.0f, 0.0f);
            m_SkillTextLabel.transform.localPosition        = new Vector3(-5, 37, 0);
            m_HPBarRoot.transform.localEulerAngles          = new Vector3(0f, 0.0f, 0.0f);
            m_HPBarBg.color                                    = new Color32(226, 58, 75, 255);
            m_HPBarForeground.color                            = new Color32(146, 225, 80, 255);

            m_LevelLabel.text	     = string.Format("{0}", m_StateValue.Level);
        } else {
            switch(m_ArmyType)
            {
            case ArmyType.Knight:
                m_BasePos   = new Vector3(-372.0f , 0 , 0.0f);
                break;
            case ArmyType.Archer:
                m_BasePos   = new Vector3( -289.0f , 0 , 0.0f);
                break;
            case ArmyType.Magician:
                m_BasePos   = new Vector3(-200.0f , 0 , 0.0f);
                break;
            case ArmyType.Healer:
                m_BasePos   = new Vector3(-121 , 0 , 0.0f);
                break;
            case ArmyType.Princess:
                m_BasePos   = new Vector3(-90 , 0 , 0.0f);
                break;
            case ArmyType.Pet:
                m_BasePos   = new Vector3(-110 , 0 , 0.0f);
                break;
            }

			// Enemies spawn at front line + 660 in ordinary stages and + 1400 in raids; in PVP and
			// LogBridge the next check overrides the 1400 with 1260.
			if(Main.st_Stage.m_StageType == StageType.PVP || Main.st_Stage.m_StageType == StageType.LogBridge || Main.st_Stage.m_StageType == StageType.Raid)
				m_Transform.localPosition = new Vector3(1400f + Main.st_BattleManager.m_fCurAllyFrontLine, posY, 0.0f);
            else
                m_Transform.localPosition = new Vector3(660.0f + Main.st_BattleManager.m_fCurAllyFrontLine, posY, 0.0f);

            // PVP, PVP로그일때 적캐릭 위치 조정.
            if(Main.st_Stage.m_StageType == StageType.PVP || Main.st_Stage.m_StageType == StageType.LogBridge) {
                m_Transform.localPosition = new Vector3(1260.0f + Main.st_BattleManager.m_fCurAllyFrontLine, posY, 0.0f);
            }

            // Init turns enemy units -180° about Y; the bar gets its own 180° local turn on top of
            // that.
            m_HPBarRoot.transform.localEulerAngles  = new Vector3(0f, 180.0f, 0.0f);
            m_HPBarBg.color                            = new Color32(226, 58, 75, 255);
            m_HPBarForeground.color                    = new Color32(255, 215, 14, 255);

            m_LevelLabel.text	     = string.Format("{0}", m_StateValue.Level);
        }
    }

    /// <summary>
    /// Sets up a unit for a battle. The record and side are stored first, then the stats, then boss
    /// registration, UpdateHPBarHeight, InitCharSprite and SetBasePos, each reading what came
    /// before. isSpecial is only passed on to SetDefaultState.
    /// </summary>
    public void Init(CharInvenData charData, bool isAlly, int group, bool isSpecial = false) {
        m_fRate          = 1.0f;
        m_CharData         = charData;
        m_isAlly    = isAlly;
        m_iGroup    = group;

        m_ArmyType   = (ArmyType)m_CharData.charTable.Army;
        // The table's array is used as is, so it must have at least four entries for the slot-3
        // lookups.
        m_SkillIDs      = m_CharData.charTable.SkillIds;

        // Must come before the IsBoss checks and UpdateHPBarHeight, which read the state it fills.
        m_StateValue.SetDefaultState(m_CharData, isAlly, group, isSpecial);

        // A boss in an Azit or TestAzit stage becomes the battle manager's Azit boss, with the
        // chat timer zeroed and a damage report sent at once; the three blocks below do the same
        // for ServerBattle, Server5WinBattle and PrivateAzit.
        if(m_StateValue.IsBoss)
        {
            if(Main.st_Stage.m_StageType == StageType.Azit|| Main.st_Stage.m_StageType == StageType.TestAzit)
            {
                Main.st_BattleManager.m_AzitBattleBoss = this;
                Main.st_Stage.m_ChatUpdateLeftTime = 0.0f;
                Main.st_Stage.ReportAzitDamage();
            }
        }
        

        if(m_StateValue.IsBoss && Main.st_Stage.m_StageType == StageType.ServerBattle)
        {
            Main.st_BattleManager.m_ServerBattleBoss = this;
            Main.st_Stage.m_ChatUpdateLeftTime = 0.0f;
            Main.st_Stage.ReportServerBattleDamage();
        }

        if(m_StateValue.IsBoss && Main.st_Stage.m_StageType == StageType.Server5WinBattle)
        {
            Main.st_BattleManager.m_Server5WinBattleBoss = this;
            Main.st_Stage.m_ChatUpdateLeftTime = 0.0f;
            Main.st_Stage.ReportServer5WinBattleDamage();
        }

        if(m_StateValue.IsBoss && Main.st_Stage.m_StageType == StageType.PrivateAzit)
        {
            Main.st_BattleManager.m_PrivateAzitBattleBoss = this;
            Main.st_Stage.m_ChatUpdateLeftTime = 0.0f;
            Main.st_Stage.ReportPrivateAzitDamage();
        }

		UpdateHPBarHeight();

        InitCharSprite();

        SetBasePos();

        // Only the normal damage-number timers are cleared; the critical ones keep counting from
        // the last life.
        for(int i = 0; i < m_DamageSpaceCoolTimes.Length; i++) {
            m_DamageSpaceCoolTimes[i] = 0;
        }

        // Allies, and enemies in PVP or LogBridge, start Idle and walk to their home; other
        // enemies start in Battle and advance at once.
        if(m_isAlly) {
            SetState(HeronState.Idle);
        } else {
            if(Main.st_Stage.m_StageType == StageType.PVP || Main.st_Stage.m_StageType == StageType.LogBridge) {
                SetState(HeronState.Idle);
            } else {
                SetState(HeronState.Battle);
            }
        }

		if(m_isAlly) {
			m_Transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		} else {
			m_Transform.localEulerAngles = new Vector3(0f, -180.0f, 0f);
		}
    }

    /// <summary>
    /// Raises m_isStateChanged so the new state's case in LateUpdate can run its one-time setup on
    /// the next frame.
    /// </summary>
    public void SetState(HeronState state) {
        m_CurState = state;
        m_isStateChanged = true;
    }

    public HeronState GetState() {
        return m_CurState;
    }
	
	/// <summary>
	/// Completion callback of the knock-back tweens in AddDamage; until it runs, MoveAbleMove
	/// leaves the unit where the tween puts it.
	/// </summary>
	void HitMoveEndEvent() {
		m_isHitMoving = false;
	}

    /// <summary>
    /// Applies a signed HP change: positive heals, negative damages. When HP falls to 0 or less it
    /// may revive through rune and special-weapon chances; otherwise it marks the unit dead and
    /// runs the death bookkeeping. The bar and HP label are refreshed on every call.
    /// </summary>
    public void AddHP(double value) {
        // The value is clamped to MaxHP, so healing never exceeds it.
        m_StateValue.HP += value;

        if(m_StateValue.HP > m_StateValue.MaxHP) {
            m_StateValue.HP = m_StateValue.MaxHP;
        }

        // An enemy of kind 1 reports each damage amount to the raid total as a negative int, e.g.
        // -1500.7 is passed as -1500.
        if(!m_isAlly && m_CharData.charTable.Kind == 1 && value < 0) {
            Main.st_BattleManager.AddRaidTotalAttackValue((int)value);
        }

        // 부활 처리...
        if(m_StateValue.HP <= 0) {  // 죽었다면 룬 검사해서...

            int revivalPercent = 0;


            // The revival chance is the sum of RevivalPercent from the five rune ids in bhd plus
            // the special weapon; a total of 30 revives when Random.Range(0, 100) rolls 0–29. With
            // no such items the sum is 0 and revival never happens.
            for(int ifx = 0; ifx < 5; ifx++) {
                RuneTable rune               = Main.st_GameTableManager.Find_RNT_Table(m_CharData.bhd[ifx]);
                if(rune != null) {

                    RuneBuffArrayType buffType      = (RuneBuffArrayType)rune.bob;

                    if(buffType == RuneBuffArrayType.RevivalPercent) {
                        revivalPercent         += (int)rune.Value;
                    }
                }
            }

            SpecialWeaponTable specialWeapon        = Main.st_GameTableManager.Find_SWT_Table(m_CharData.SpecialWeaponId);
            if(specialWeapon != null) {
                RuneBuffArrayType buffType     = (RuneBuffArrayType)specialWeapon.bks;

                if(buffType == RuneBuffArrayType.RevivalPercent) {
                    revivalPercent    += (int)specialWeapon.bkt;
                }
            }

            int rand = Random.Range(0, 100);

            if(rand < revivalPercent) {
                // The revived value is 10% of MaxHP. This can repeat every time it reaches 0 or less.
                m_StateValue.HP = m_StateValue.MaxHP * 0.10f;

                // The revival message shows only for the first ally group.
                if(m_isAlly && m_iGroup == 0) {
                    string msg = string.Format("룬에 의해서 HP 10%로 부활합니다.");
                    Main.st_RewardTextManager.AddRewardText(msg);
                }
            }
        }

        // Still at or below 0: clamp to 0, mark dead and enter Die; the Die case in LateUpdate
        // then plays the animation and hides the bar.
        if(m_StateValue.HP <= 0) {
            m_StateValue.HP              = 0;
            m_isDead               = true;

            SetState(HeronState.Die);

            if(m_iGroup == 0 && m_isAlly) ///처음 그룹 0에서만 체크
            {
                Main.st_AchievementListWindow.AddAchievementCnt(9, 1);
            }

            // Kind 1 deaths also bump achievement counters, with a separate id for bosses.
            if(m_StateValue.CharData.charTable.Kind == 1) {
                if(m_StateValue.IsBoss)
                    Main.st_AchievementListWindow.AddAchievementCnt(4, 1);
                else
                    Main.st_AchievementListWindow.AddAchievementCnt(3, 1);
            }

            // Only enemy kind 1 units drop the coin effect and are reported to KillMonster.
            if(!m_isAlly && m_CharData.charTable.Kind == 1) {
                m_HitEffectPack.PlayEffect("Coin");
                Main.st_BattleManager.KillMonster(this);
            }
        }

        // Refreshed on heals and revivals too, so the bar always matches the clamped HP.
        m_HPBar.value       = (float)(m_StateValue.HP / m_StateValue.MaxHP);

        m_CurHPLabel.text = string.Format("{0:N0}", m_StateValue.HP);
    }

	/// <summary>
	/// Resolves one incoming hit or heal. The raw FinalDamage is scaled by the element table; a hit
	/// from the same side and group becomes a heal, while an enemy hit passes through sleep and
	/// stun rolls, skill cancel, rune, weapon, passive and pet modifiers, reflection, critical
	/// defence and ignore checks before AddHP and the knock-back. iReflect is 0 for the reflected
	/// hit built below and -1 by default.
	/// </summary>
	public void AddDamage(AttackData attackData, Heron attacker, int iReflect = -1) { // iReflect 패시브가 반사로 들어간 데미지인가?
		double ductvalue = (double)attackData.FinalDamage;

		// Dead units take nothing, not even heals.
		if(m_isDead) return;

		// Ally skills shake the camera, except skills whose SEARCH_TYPE is WeekAlly.
		if(attackData.IsSkill && attackData.Attacker != null && attackData.Attacker.m_isAlly && attackData.Skill.SEARCH_TYPE != SearchTargetType.WeekAlly) {
			Main.st_BattleMapManager.ShockCamera(5.0f);
		}

        // 속성 데미지 변동 처리...
        switch(attackData.Attacker.m_CharData.charTable.Element)
        {
            // Element multipliers: 0 beats 1 and loses to 2, 1 beats 2 and loses to 0, 2 beats 0
            // and loses to 1 (2.0 and 0.5), 3 deals 1.25 to 0–2 and 2.0 to 4, and 4 deals 2.0 to
            // 3; every other pair, and any element outside 0–4, keeps 1.0. For example, 1000 from
            // element 0 on element 1 becomes 2000.
            case 0:
                switch(m_CharData.charTable.Element)
                {
                    case 0:
                        ductvalue *= 1.0f;
                        break;
                    case 1:
                         ductvalue *= 2.0f;
                        break;
                    case 2:
                         ductvalue *= 0.5;
                        break;
                    case 3:
                        ductvalue *= 1.0f;
                        break;
                    case 4: 
                        ductvalue *= 1.0f; 
                        break;
                }
                break;
            case 1:
                switch(m_CharData.charTable.Element)
                {
                    case 0:
                         ductvalue *= 0.5; 
                        break;
                    case 1:
                         ductvalue *= 1.0f; 
                        break;
                    case 2:
                         ductvalue *= 2.0f; 
                        break;
                    case 3:
                        ductvalue *= 1.0f; 
                        break;
                    case 4: 
                        ductvalue *= 1.0f; 
                        break;
                }
                break;
            case 2:
                switch(m_CharData.charTable.Element)
                {
                    case 0:
                        ductvalue *= 2.0f; 
                        break;
                    case 1:
                        ductvalue *= 0.5; 
                        break;
                    case 2:
                        ductvalue *= 1.0f; 
                        break;
                    case 3:
                        ductvalue *= 1.0f; 
                        break;
                    case 4: 
                        ductvalue *= 1.0f;
                        break;
                }
                break;
            case 3:
                switch(m_CharData.charTable.Element)
                {
                    case 0:
                        ductvalue *= 1.25; 
                        break;
                    case 1:
                        ductvalue *= 1.25; 
                        break;
                    case 2:
                        ductvalue *= 1.25; 
                        break;
                    case 3:
                        ductvalue *= 1.0f;
                        break;
                    case 4: 
                        ductvalue *= 2.0f; 
                        break;
                }
                break;
            case 4:
                switch(m_CharData.charTable.Element)
                {
                    case 0:
                        ductvalue *= 1.0f; 
                        break;
                    case 1:
                        ductvalue *= 1.0f; 
                        break;
                    case 2:
                        ductvalue *= 1.0f; 
                        break;
                    case 3:
                        ductvalue *= 2.0f; 
                        break;
                    case 4: 
                        ductvalue *= 1.0f;
                        break;
                }
                break;
        }

		// TestAzit throws away the element multiplier and uses the raw FinalDamage.
		if(Main.st_Stage.m_StageType == StageType.TestAzit) {
			ductvalue = (double)attackData.FinalDamage;
		}
		// 힐일때...
		if(attackData.Attacker.m_isAlly == m_isAlly) {
			// Only the same group is healed; a same-side hit from another group changes no HP but
			// still reaches the effect and number code at the end.
			if(attackData.Attacker.m_iGroup == m_iGroup) {
                // Each of the four group entries whose passive has IncreaseAllyHealPercent adds
                // its bph[i] percent to the running heal, so bonuses compound: 200 with two
                // members at 10 gives 220, then 242.
                for(int ifx = 0; ifx < 4; ifx++) {
                    int index = m_iGroup * 4 + ifx;
                    CharInvenData charData = null;
                    if(m_isAlly) charData  = Main.st_BattleManager.m_AllyCharsList[index];
                    else charData  = Main.st_BattleManager.m_EnemyCharsList[index];
                    if(charData  != null)
                    {
                            PassiveTable passive = Main.st_GameTableManager.Find_PSV_Table(charData.PassiveId);
                            for(int i = 0; i < 2; i++) {
                                    if(passive != null) {
                                            PassiveArrayType passiveType = (PassiveArrayType)passive.Types[i];

                                            if(passiveType == PassiveArrayType.IncreaseAllyHealPercent) ductvalue += ductvalue / 100 * (float)passive.bph[i];
                                    }
                            }
                    }
                }
                

				AddHP(ductvalue);
			}
		} else {
			// just normal attack 에 5%의 확률로 상대에게 잠을 재웁니다.
			if(attackData.Attacker != null && attackData.Attacker.m_CharData.charTable.Kind == 0 && attackData.Attacker.m_ArmyType == ArmyType.Archer && attackData.IsSkill == false) { // normal attack이라...
				// A roll of 0–99 below 5 gives a 5% chance. m_StunTime is set whichever side the
				// archer is on, but the idle pose, attack stop and sleep effect appear only when
				// the attacker is an ally.
				int sleepRand = Random.Range(0, 100);

				if(sleepRand < 5) {
					m_StunTime = 1.0f;

					if(attackData.Attacker.m_isAlly) {
						SetAnimation("idle", true);
						m_isAttcking = false;
						m_HitEffectPack.PlayEffect("2D_Status_Sleep_01");

						string msg = string.Format("수면...");
						Main.st_DamageNumManager.CreateDamageNumETC(msg, this);
					}
				}
			}

			// 속도감소, 캐릭터 스턴, 패시브가 적용 될수 있다!.
			PassiveTable attackerPassive = Main.st_GameTableManager.Find_PSV_Table(attackData.Attacker.m_CharData.PassiveId);
            // The attacker's SkillCriStunPercent passive stuns on a float roll below bph[i], e.g.
            // 12.5 gives 12.5%; it applies to every enemy hit, skill or not, and its text comes
            // from bpj in the user's language.
            for(int i = 0; i < 2; i++) {
                if(attackerPassive != null) {
                    PassiveArrayType passiveType = (PassiveArrayType)attackerPassive.Types[i];

                    if(passiveType == PassiveArrayType.SkillCriStunPercent) {
                        float stunRand = Random.Range(0.0f, 100.0f);

                        if(stunRand < attackerPassive.bph[i]) {
                            m_StunTime = 1.0f;

                            if(attackData.Attacker.m_isAlly) {
                                SetAnimation("idle", true);
                                m_isAttcking = false;
                                m_HitEffectPack.PlayEffect("2D_Status_Sleep_01");

                                string msg = string.Format("{0}", attackerPassive.bpj[Main.st_UserData.m_LanguageIdx]);
                                Main.st_DamageNumManager.CreateDamageNumETC(msg, attackData.Attacker);
                            }
                        }
                    }
                }
            }

			// 보스 스킬 시전시 탭을 하면 캔슬시킨다.
            if(Main.st_Stage.m_StageType == StageType.InfinityDungeon) {
                // In InfinityDungeon, a Skill hit on a kind 1 unit with a slot-3 skill cancels
                // that skill only while m_iCurSkillIndex is 3, and kind 1 units without one just
                // lose m_isAttcking. A cancel sets m_CancelSkill on attackData.Target, so its next
                // AttackEvent returns without firing.
                if(attackData.AttackType == AttackType.Skill && m_CharData.charTable.Kind == 1) {
                    if(m_CharData.charTable.SkillIds[3] != -1) {
                        if(m_iCurSkillIndex == 3) {
                            m_isAttcking            = false;
                            m_iCurSkillIndex                     = -1;
                            m_SkillTextPanel.gameObject.SetActive(false);
                            m_HitEffectPack.PlayEffect("bossSkillCancel");

                            string msg = string.Format("보스 스킬을 캔슬 시켰습니다.");
                            if(attackData.Target != null)
                                attackData.Target.m_CancelSkill = true;
                            Main.st_RewardTextManager.AddRewardText(msg);
                        }
                    } else {
                        m_isAttcking = false;
                    }
                }
            } else {
                if(attackData.AttackType == AttackType.Skill && m_CharData.charTable.Kind == 1) {
                    // Outside InfinityDungeon a cancel needs IsBoss, and a non-boss monster hit by a Skill
                    // only drops m_isAttcking.
                    if(m_StateValue.IsBoss) {
                        if(m_iCurSkillIndex == 3) {
                            m_isAttcking        = false;
                            m_iCurSkillIndex                 = -1;
                            m_SkillTextPanel.gameObject.SetActive(false);
                            m_HitEffectPack.PlayEffect("bossSkillCancel");

                            string msg = string.Format("보스 스킬을 캔슬 시켰습니다.");
                            if(attackData.Target != null)
                                attackData.Target.m_CancelSkill = true;
                            Main.st_RewardTextManager.AddRewardText(msg);
                        }
                    } else {
                        m_isAttcking = false;
                    }
                }
            }

            if(attackData.Attacker != null) {
                // The attacker's SkillTime grows by the element-scaled value before any reduction,
                // truncated to int; e.g. 1234.9 adds 1234.
                attackData.Attacker.m_StateValue.SkillTime              += (int)ductvalue;
            }

            // 룬 효과 처리...
            int ignoreDamagePercent = 0;
            // Defensive totals are summed from this unit's five rune slots in bhd, its special
            // weapon, its own passive, its pet's passives and the group's ReduceAllyDamage
            // passives; IgnoreDamage counts only when iReflect is 0.
            int returnDamagePercent = 0;
            int criDefenceCnt = 0;
            float reduceDamagePercent = 0;
            for(int ifx = 0; ifx < 5; ifx++) {
                RuneTable rune = Main.st_GameTableManager.Find_RNT_Table(m_CharData.bhd[ifx]);
                if(rune != null) {
                    switch((RuneBuffArrayType)rune.bob) {
                        case RuneBuffArrayType.IgnoreDamage:
                            if(iReflect == 0)
                                ignoreDamagePercent      += (int)rune.Value;
                            break;

                        case RuneBuffArrayType.DamageReturnPercent:
                            returnDamagePercent      += (int)rune.Value;
                            break;

                        case RuneBuffArrayType.CriticalDefence:
                            criDefenceCnt      += (int)rune.Value;
                            break;

                        case RuneBuffArrayType.ReduceDamage:
                            reduceDamagePercent      += (int)rune.Value;
                            break;
                    }
                }
            }

            SpecialWeaponTable specialWeapon = Main.st_GameTableManager.Find_SWT_Table(m_CharData.SpecialWeaponId);
            if(specialWeapon != null) {
                switch((RuneBuffArrayType)specialWeapon.bks) {
                    case RuneBuffArrayType.IgnoreDamage:
                        if(iReflect == 0)
                            ignoreDamagePercent      += (int)specialWeapon.bkt;
                        break;
                    
                    case RuneBuffArrayType.DamageReturnPercent:
                        returnDamagePercent      += (int)specialWeapon.bkt;
                        break;

                    case RuneBuffArrayType.CriticalDefence:
                        criDefenceCnt      += (int)specialWeapon.bkt;
                        break;
                    
                    case RuneBuffArrayType.ReduceDamage:
                        reduceDamagePercent      += (int)specialWeapon.bkt;
                        break;
                }
            }
            

            PassiveTable myPassive = Main.st_GameTableManager.Find_PSV_Table(m_CharData.PassiveId);
            for(int i = 0; i < 2; i++) {
                if(myPassive != null) {
                    switch((PassiveArrayType)myPassive.Types[i]) {
                        case PassiveArrayType.DamageReturnPercent:
                            returnDamagePercent      += (int)(float)myPassive.bph[i];
                            break;

                        case PassiveArrayType.ReduceDamage:
                            reduceDamagePercent      += (float)myPassive.bph[i];
                            break;
                    }
                }
            }

//--------------------------------------
//펫 패시브 효과
//--------------------------------------
            int petListIndex = 0 + m_iGroup;// 0,1,2,3
            // Pet slot: groups 0–3 for allies and 4–7 for enemies, all read from m_EnemyPetID; a
            // missing pet table adds nothing.
            if(!m_isAlly) petListIndex = 4 + m_iGroup; // 4,5,6,7

            int petID = Main.st_BattleManager.m_EnemyPetID[petListIndex];
            PetTable petTable = Main.st_GameTableManager.Find_PET_Table(petID);
            if(petTable != null) {
                for(int ifx = 0; ifx < 3; ifx++) {
                    switch((PetPassiveArrayType)petTable.PassiveTypes[ifx]) {
                        case PetPassiveArrayType.CriticalDefence:
                            criDefenceCnt      += (int)petTable.PassiveValues[ifx];
                            break;
                        
                        case PetPassiveArrayType.DamageReturnPercent:
                            returnDamagePercent      += (int)petTable.PassiveValues[ifx];
                            break;
                    }
                }
            }
//--------------------------------------

			for(int ifx = 0; ifx < 4; ifx++) {
                // ReduceAllyDamage from any of the group's four list entries adds to the
                // reduction, in percent like the other sources.
                int index = m_iGroup * 4 + ifx;
                CharInvenData charData = null;
                if(m_isAlly) charData  = Main.st_BattleManager.m_AllyCharsList[index];
                else charData  = Main.st_BattleManager.m_EnemyCharsList[index];
                if(charData  != null)
                {
                        PassiveTable passive = Main.st_GameTableManager.Find_PSV_Table(charData.PassiveId);
                        for(int i = 0; i < 2; i++) {
                                if(passive != null) {
                                        PassiveArrayType passiveType = (PassiveArrayType)passive.Types[i];

                                        if(passiveType == PassiveArrayType.ReduceAllyDamage) reduceDamagePercent += (float)passive.bph[i];
                                }
                        }
                }
            }
        
            // MP drain comes from the attacker's RuneIds and special weapon, minus its
            // SkillCriGetEnemyMP passive; SkillHitBackForce adds to the knock-back only when
            // iReflect is 0.
            float gotMP = 0;
            float hitBackForce = 0;
            if(attackData.Attacker != null) {
                for(int ifx = 0; ifx < 5; ifx++) {
                    RuneTable attackerRune = Main.st_GameTableManager.Find_RNT_Table(attackData.Attacker.m_CharData.RuneIds[ifx]);
                    if(attackerRune != null) {
                        switch((RuneBuffArrayType)attackerRune.bob) {
                            case RuneBuffArrayType.SkillHitBackForce:
                                if(iReflect == 0)
                                    hitBackForce   += (float)attackerRune.Value;
                                break;

                            case RuneBuffArrayType.GetEnemeyMP:
                                gotMP               += (float)attackerRune.Value;
                                break;
                        }
                    }
                }

                SpecialWeaponTable attackerWeapon = Main.st_GameTableManager.Find_SWT_Table(attackData.Attacker.m_CharData.SpecialWeaponId);
                if(attackerWeapon != null) {
                    switch((RuneBuffArrayType)attackerWeapon.bks) {
                        case RuneBuffArrayType.SkillHitBackForce:
                            if(iReflect == 0)
                                hitBackForce += attackerWeapon.bkt;
                            break;
                    
                        case RuneBuffArrayType.GetEnemeyMP:
                            gotMP               += attackerWeapon.bkt;
                            break;
                    }
                }

                attackerPassive  = Main.st_GameTableManager.Find_PSV_Table(attackData.Attacker.m_CharData.PassiveId);
                for(int i = 0; i < 2; i++) {
                    if(attackerPassive != null) {
                        switch((PassiveArrayType)attackerPassive.Types[i]) {
                            case PassiveArrayType.SkillCriGetEnemyMP:
                                gotMP               -= (float)attackerPassive.bph[i];
                                break;
                        }
                    }
                }

                // A non-zero total moves MP between sides: the attacker's pool gains gotMP and
                // this unit's pool loses the same amount; a negative total runs the other way.
                if(gotMP != 0) {
                    if(attackData.Attacker != null) {
                        Main.st_BattleMPManager.AddMP(attackData.Attacker.m_isAlly, attackData.Attacker.m_iGroup, gotMP);
                    }

                    Main.st_BattleMPManager.AddMP(m_isAlly, m_iGroup, -gotMP);
                }
            }

			// The reduction is a percentage of the current value, e.g. 1000 with 25 gives 750.
			ductvalue -= ductvalue / 100 * reduceDamagePercent;

            // Reflection chance is a roll of 0–99 below returnDamagePercent, so 20 gives 20%.
            int rand = Random.Range(0, 100);

            if(rand < returnDamagePercent) {
                if(m_isAlly && m_iGroup == 0) {
                    m_HitEffectPack.PlayEffect("ChargeEnd_1shot");
                    
                }

                if(attackData.Attacker != null && attackData.Target != null) {
					AttackData reflectData    = new AttackData();
					// The reflected hit uses Damage before reduction, can never crit, uses skill table
					// 1, and swaps Attacker and Target.
					reflectData.Damage   = attackData.Damage;
					reflectData.FinalDamage = reflectData.Damage;
					reflectData.Critical     = attackData.Critical;
					reflectData.IsCritical                = false;
					reflectData.Skill                 = Main.st_GameTableManager.Find_SKT_Table(1);
					reflectData.Attacker                 = attackData.Target;
					reflectData.Target                 = attackData.Attacker;

					// The reflected hit goes to attackData.Target's AddDamage with iReflect 0,
					// which enables the IgnoreDamage and SkillHitBackForce terms for that call.
					attackData.Target.AddDamage(reflectData, reflectData.Target, 0);

					string msg = string.Format("데미지 반사!!");
					Main.st_DamageNumManager.CreateDamageNumETC(msg, this);
				}
			}

			// m_iCriDefenceCnt counts uses across the whole life, up to the summed limit, and only
			// Enable resets it. The replacement is Damage, taken before reduction.
			if(attackData.IsCritical == true && m_iCriDefenceCnt < criDefenceCnt) {
				m_iCriDefenceCnt++;
				// Only positive values are replaced, e.g. 3000 at this point with Damage 1500
				// drops to 1500.
				if(ductvalue > 0) ductvalue = attackData.Damage;

				string msg = string.Format("크리티컬 방어!!");
				Main.st_DamageNumManager.CreateDamageNumETC(msg, this);
			}

            // A fresh roll for IgnoreDamage; on success the hit is dropped before AddHP, the
            // knock-back, the hit effect and the damage number.
            rand = Random.Range(0, 100);
            if(rand < ignoreDamagePercent) {
                if(m_isAlly && m_iGroup == 0) {
                    m_HitEffectPack.PlayEffect("2D_Guard_02");
                }

                ductvalue    = 0;

                string msg = string.Format("데미지 무시");
                Main.st_DamageNumManager.CreateDamageNumETC(msg, this);
                return;
            }

            // Artifact god mode also drops the hit without a number, showing the guard effect only
            // for the first ally group.
            if(Main.st_BattleManager.GetArtifactGodMode(this)) {
                if(m_isAlly && m_iGroup == 0) {
                    m_HitEffectPack.PlayEffect("2D_Guard_02");
                }

                ductvalue    = 0;

                return;
            }

            AddHP(-ductvalue);

			// In raids only critical hits flash; elsewhere every hit that lands does.
			if(Main.st_Stage.m_StageType == StageType.Raid) {
				if(attackData.IsCritical) {
					StartCoroutine(FlashSprites(m_Renderers, 5, 0.05f)); // 색 바꾸기.
				}
			} else {
				StartCoroutine(FlashSprites(m_Renderers, 5, 0.05f)); // 색 바꾸기.
			}

			// Set before the knock-back tween starts; MoveAbleMove stays frozen until
			// HitMoveEndEvent clears it.
			m_isHitMoving = true;
			
            Hashtable moveParams = new Hashtable();
            moveParams.Add("delay", 0.0f);

            float targetX = 0;

			// Hits from an ally push the unit left by HitBackForce plus the rune and weapon bonus
			// over a fixed 0.25 s; PVP and LogBridge use a force of 1.
			if(attacker.m_isAlly) {
                float force = attackData.Skill.HitBackForce + hitBackForce;

                if(Main.st_Stage.m_StageType == StageType.LogBridge || Main.st_Stage.m_StageType == StageType.PVP) {
                    force = 1;
                }

				targetX = m_Transform.localPosition.x - force;
				LeanTween.moveLocalX(gameObject, targetX, 0.25f).setEase(LeanTweenType.linear).setLoopClamp().setRepeat(1).setOnComplete(HitMoveEndEvent);
			} else {
				// Hits from an enemy push right: the force is quadrupled for non-bosses outside
				// PVP and LogBridge, set to 1 in InfinityDungeon while x is at most 18000, and set
				// to 1 in PVP and LogBridge. For example, 10 on a non-boss in a normal stage moves
				// it 40.
				float force = attackData.Skill.HitBackForce + hitBackForce;
				if(Main.st_Stage.m_StageType == StageType.LogBridge || Main.st_Stage.m_StageType == StageType.PVP) {
                } else if(!m_StateValue.IsBoss) {
                    force *= 4;
                }

                if(!attacker.m_isAlly) {
                    if(m_Transform.localPosition.x > 18000) {

                    } else if(Main.st_Stage.m_StageType == StageType.InfinityDungeon) {
                        force = 1;
                    }
                }

                if(Main.st_Stage.m_StageType == StageType.LogBridge || Main.st_Stage.m_StageType == StageType.PVP) {
                    force = 1;
                }

				targetX   = m_Transform.localPosition.x + force;

				// The duration uses the force before any multiplier or override. For example, HitBackForce +
				// hitBackForce = 30 gives 0.15 + 0.25 = 0.4 s.
				LeanTween.moveLocalX(gameObject, targetX, 0.15f + (attackData.Skill.HitBackForce + hitBackForce) / 30f * 0.25f).setEase(LeanTweenType.easeOutQuart).setLoopClamp().setRepeat(1).setOnComplete(HitMoveEndEvent);
			}

		}

        // 타격이펙트...
        if(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.BattleEffect)) {
            // The hit effect plays for heals and damage alike when the BattleEffect option is on.
            m_HitEffectPack.PlayEffect(attackData.Skill.ADD_TARGET_EFFECT);
        }
        
        // With ShowNormalDamage on, every hit shows a number; otherwise ShowCriDamage limits
        // numbers to critical hits. ductvalue here is the amount after all modifiers.
        if(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.ShowNormalDamage)) {
            Main.st_DamageNumManager.CreateDamageNum(attackData, ductvalue, attacker);
        } else if(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.ShowCriDamage)) {
		    if(attackData.IsCritical) {
                Main.st_DamageNumManager.CreateDamageNum(attackData, ductvalue, attacker);
            }
        }
    }

    /// <summary>
    /// Walks the unit toward the front line from GetFrontLineX at bui per second times the artifact
    /// speed buff, only in Battle and not during knock-back. Outside those cases it still updates
    /// m_isMovingToFront and the princess animation. x is clamped to -450 on the left and 8700 on
    /// the right, or 199000 in InfinityDungeon.
    /// </summary>
    void MoveAbleMove() {
		Vector3 pos = m_Transform.localPosition;

        float dir = 0;

        float frontLineX  = Main.st_BattleManager.GetFrontLineX(this); // 캐릭이 갈수 있는 전선을 알아 온다.

		float range = 10.0f;

		// A unit at rest 30 from the line stays put; at 60 it starts walking and keeps going until
		// it is within 10.
		if(m_isMovingToFront == false)
			range = 50.0f;

        if(Mathf.Abs(pos.x - frontLineX) > range) { // 전선까지 이동
            m_isMovingToFront = true;

            // Direction is +1 toward a line on the right and -1 toward one on the left, for either
            // side; inside the band it stays 0.
            if(m_isAlly) {
                if(pos.x < frontLineX) dir = 1.0f;
                else dir = -1.0f;
            } else {
                if(pos.x > frontLineX) dir = -1.0f;
                else dir = 1.0f;
            }

            if(m_ArmyType == ArmyType.Princess) {
                SetAnimation("run");
            }
        } else {
            m_isMovingToFront = false;
            if(m_ArmyType == ArmyType.Princess) {
                SetAnimation("idle");
            }
        }

        // The buff scales the direction, so 1.5 makes walking half again as fast.
        dir *= Main.st_BattleManager.GetArtifactAttackSpeedBuff(this);

        float slowPercent = 0;
        bool isBlocked = false;

        if(m_isHitMoving == false && m_CurState == HeronState.Battle) {
			// slowPercent is 0 here, so the speed equals bui.
			float speed = (float)m_StateValue.bui - (float)m_StateValue.bui / 100 * slowPercent;

            pos.x += speed * Time.deltaTime * dir;

		    if(pos.x < -450.0f) {
			    pos.x    = -450.0f;
            }

		    if(Main.st_Stage.m_StageType == StageType.InfinityDungeon) {
                if(pos.x > 199000.0f) {
                    pos.x = 199000.0f;
                }
            } else {
			    if(pos.x > 8700) {
                    pos.x = 8700;
                }
            }

            // 최종적으로 이동 셋팅
            if(!isBlocked) {
                m_Transform.localPosition   = pos;
            } else {
                m_Transform.localPosition  = m_PrevPos;
            }
	    }
    }

    /// <summary>
    /// Runs toward m_BasePos shifted by the current front line at bui per second, and switches to
    /// idle within 10 units of it.
    /// </summary>
    void MoveToBasePos() {
		Vector3 pos = m_Transform.localPosition;


		Vector3 basePos = m_BasePos + new Vector3(Main.st_BattleManager.m_fCurAllyFrontLine, 0.0f, 0.0f);

        if(Mathf.Abs(pos.x - basePos.x) > 10.0f) { // 본진으로 이동
            SetAnimation("run");

            float move            = (float)m_StateValue.bui * Time.deltaTime;

            if(pos.x < basePos.x)    move  *= 1.0f;
            else                move  *= -1.0f;

            pos.x += move;
	    } else {
            SetAnimation("idle");
        }

        m_Transform.localPosition    = pos;
    }

    /// <summary>
    /// Builds the AttackData for one swing from the current stats: slot 3 is a skill hit and the
    /// other slots are normal hits. Only AttackType, Damage, Critical, Attacker, Target and Skill
    /// are set; LateUpdate sets IsSkill afterward, and FinalDamage and IsCritical are not set here.
    /// </summary>
    public AttackData CreateAttackData(Heron target, SkillTable skill, int skillIndex) {
        AttackData attack = new AttackData();

        if(skillIndex == 3) {
            attack.AttackType            = AttackType.Skill;
            // The skill hit is Attack * SkillAttackMultiple / (AttackCount + SkillAttackCount), and a normal hit is Attack / AttackCount. For example, Attack = 100
            // and AttackCount = 2 give 50. AttackCount must not be 0.
            attack.Damage             = (float)m_StateValue.Attack * (float)m_StateValue.SkillAttackMultiple / (skill.AttackCount + m_StateValue.SkillAttackCount);
        } else {
            attack.AttackType            = AttackType.Normal;
            attack.Damage             = (float)m_StateValue.Attack / skill.AttackCount;
        }

        // Critical carries the attacker's crit chance, not a rolled result.
        attack.Critical         = m_StateValue.CriticalPercent;

        attack.Attacker             = this;
        attack.Target         = target;
        attack.Skill            = skill;

        return attack;
    }

    /// <summary>
    /// Runs this unit's two passive slots when a skill attack is created. Skill1–Skill3 can, on a
    /// critical skill, fire an extra non-critical shot with one of three fixed skill rows chosen by
    /// the raw type; SkillUseAllAllyHealPercent heals the living units of the same side and group;
    /// SkillCriAddMP adds bph[i] MP on a critical skill.
    /// </summary>
    void ProcessSkillAttackPassive(AttackData skillAttack) {
        PassiveTable passive     = Main.st_GameTableManager.Find_PSV_Table(m_CharData.PassiveId);

        for(int i = 0; i < 2; i++) {

            if(passive != null) {
                switch((PassiveArrayType)passive.Types[i]) {
                    case PassiveArrayType.Skill1:
                    case PassiveArrayType.Skill2:
                    case PassiveArrayType.Skill3:

                        if(skillAttack.IsCritical == true) {
                            float rand      = Random.Range(0.0f, 100.0f);

                            // A float roll from 0 to 100 below bph[i]; e.g. 25 gives about a 25%
                            // chance.
                            if(rand < (float)passive.bph[i]) {
                                AttackData attack    = new AttackData();
                                attack.Damage             = skillAttack.Damage;
                                attack.FinalDamage           = skillAttack.Damage;
                                attack.Critical              = skillAttack.Critical;
                                attack.IsCritical                     = false;

                                // Type values other than 11, 13 and 22 leave attack.Skill as
                                // AttackData initialises it.
                                if(passive.Types[i] == 11)     attack.Skill = Main.st_GameTableManager.Find_SKT_Table(78); // 불화살
                                if(passive.Types[i] == 13)     attack.Skill = Main.st_GameTableManager.Find_SKT_Table(79); // 버서커 화살
                                if(passive.Types[i] == 22)     attack.Skill = Main.st_GameTableManager.Find_SKT_Table(80); // 파이어 볼

                                attack.Attacker = skillAttack.Attacker;
                                attack.Target = skillAttack.Target;

                                Main.st_ArrowManager.CreateArrow(attack); // 패시브 스킬 발사...

                                // 강한 공격 문구 띄우기.
                                string msg = string.Format("{0}", passive.bpj[Main.st_UserData.m_LanguageIdx]);
                                Main.st_DamageNumManager.CreateDamageNumETC(msg, skillAttack.Attacker);
                            }
                        }
                        
                        break;

                    case PassiveArrayType.SkillUseAllAllyHealPercent:
                        for(int ifx = 0; ifx < Main.st_BattleManager.m_HeronGroup.Count; ifx++) {
                            Heron x = Main.st_BattleManager.m_HeronGroup[ifx];

                            if(x.m_isAlly != m_isAlly) continue;
                            if(x.isDie()) continue;
                            if(x.m_ArmyType == ArmyType.Princess || x.m_ArmyType == ArmyType.Pet) continue;
                            if(x.m_iGroup != m_iGroup) continue;

                            // The heal is buh / 100 * bph[i], e.g. buh 5000 and bph 10 give 500;
                            // princesses, pets, dead units and other groups are skipped.
                            float value = (float)(x.m_StateValue.buh / 100.0f) * (float)passive.bph[i];

                            x.AddHP(value);
                        }

                        break;

                    case PassiveArrayType.SkillCriAddMP:

                        if(skillAttack.IsCritical == true) {
                            Main.st_BattleMPManager.AddMP(m_isAlly, m_iGroup, (float)passive.bph[i]);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Fires the pending m_AttackData through the arrow manager, plays the hit effect, shakes the
    /// camera for boss skills, then clears the attack data and m_iCurSkillIndex. A raised
    /// m_CancelSkill is consumed instead, and the method returns before touching m_AttackData or
    /// the skill index.
    /// </summary>
    public void AttackEvent() {
        if(m_CancelSkill == true) {
            m_CancelSkill    = false;
            return;
		}
        
        if(m_AttackData != null) {
            Main.st_ArrowManager.CreateArrow(m_AttackData);

            // 타격이펙트...
            if(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.BattleEffect)) {
                m_HitEffectPack.PlayEffect(m_AttackData.Skill.ADD_TARGET_EFFECT);
            }

			if(m_AttackData.IsSkill == true) {
				if(m_AttackData.Attacker.m_StateValue.IsBoss) {
					Main.st_BattleMapManager.ShockCamera(20.0f);
				}
			}

            m_AttackData = null;
        }

        m_iCurSkillIndex = -1;
    }

    /// <summary>
    /// Clears m_isAttcking, so the next LateUpdate can pick a new attack once the interval has run
    /// out.
    /// </summary>
    public void AttackEndEvent() {
        m_isAttcking = false;
    }

    #endregion

	void SortSprite() {
		// The reset timer ticks even before any renderers exist.
		m_fResetPosTime -= Time.deltaTime;

		if(m_Renderers == null) return;

        int sortOffset   = (int)(m_Transform.localPosition.x - Main.st_BattleManager.m_fCurAllyFrontLine + 600.0f + m_Transform.localPosition.y * -1.0f * 10.0f);

        if(m_isDead)
             sortOffset   = (int)(m_Transform.localPosition.x - Main.st_BattleManager.m_fCurAllyFrontLine + 600.0f + m_Transform.localPosition.y * -1.0f * 10.0f);

        float dieOffset = 0;
        if(isDie()) dieOffset = -600.0f;

        bool resetPos = false;
        // Once a minute each renderer's local position is snapped back to the value recorded in
        // InitCharSprite.
        if(m_fResetPosTime < 0.0f) {
			resetPos = true;
            m_fResetPosTime = 60.0f;
        }
		
		for(int i = 0; i < m_Renderers.Length; i++) {
			if(m_Renderers[i] == null) continue;

            Vector3 pos = m_RendererTransforms[i].position;
			pos.z       = -(m_RendererSortingOrders[i] + sortOffset + dieOffset) / 1000.0f;
			m_RendererTransforms[i].position = pos;
			
			if(resetPos)
				m_RendererTransforms[i].localPosition = m_RendererBasePos[i];
		}
    }

	/// <summary>
	/// Picks the slot for the next attack. A roll of 0–30 (31 in 100) picks slot 3 when the
	/// skill-button flag is off and m_fSkillCoolTime has run out, restarting the 3 s cooldown.
	/// Otherwise a second roll gives slot 2 for 1–10, slot 1 for 11–40 and slot 0 for 41–99 or 0.
	/// m_UseSkillOn forces slot 3 once, and any slot holding -1 falls back to 0.
	/// </summary>
	int GetSkillArrayIndex()
	{
		int skillIndex = 0;

		int rand = Random.Range(0, 100);
		if(rand <= 30 && m_isUseSkillBtn == false && m_fSkillCoolTime < 0)
		{
			m_fSkillCoolTime = 3.0f;
			skillIndex = 3;
		}

		if(skillIndex != 3) {
			int randSkill = Random.Range(0, 100);

			if(randSkill > 0 && randSkill <= 10) skillIndex = 2;
			else if(randSkill > 10 && randSkill <= 40) skillIndex = 1;
			else if(randSkill > 40 && randSkill <= 100) skillIndex = 0;

			if(m_SkillIDs[skillIndex] == -1) {
				skillIndex = 0;
			}
		}

		if(m_UseSkillOn) {
			m_UseSkillOn = false;
			skillIndex = 3;
		}

		if(m_SkillIDs[skillIndex] == -1) {
			skillIndex = 0;
		}

		return skillIndex;
    }

    /// <summary>
    /// Sets the material on each cached renderer; princesses and pets are skipped, which also keeps
    /// it away from the null entries a princess leaves in m_Renderers. InitCharSprite must have run
    /// first.
    /// </summary>
    void ChangeMaterial(Material material) {
        if(m_ArmyType == ArmyType.Princess || m_ArmyType == ArmyType.Pet) {
            return;
        }

        for(int ifx = 0; ifx < m_Renderers.Length; ifx++) {
            m_Renderers[ifx].renderer.material = material;
        }
    }

    /// <summary>
    /// Per-frame driver: it records the position, sorts sprites and ages the damage-number slots,
    /// then stops while stunned. Otherwise it ticks the skill cooldown, sets the animator speed
    /// from the artifact buff and runs the current state's case.
    /// </summary>
    void LateUpdate() {
        m_PrevPos  = m_Transform.localPosition;

        SortSprite();

        UpdateEmptyDamageSpaceCoolTime();
		UpdateEmptyCriDamageSpaceCoolTime();

        m_StunTime -= Time.deltaTime;

        // 스턴 상태는 아무런 처리 하지 않음... -> 캐릭터 애니메이션이 idle로 되는 문제가 있어서 일단 막음...
        if(m_StunTime > 0.0f) {
            return;
        }

		m_fSkillCoolTime -= Time.deltaTime;

        m_Animator.speed = Main.st_BattleManager.GetArtifactAttackSpeedBuff(this);

        switch(m_CurState) {
            case HeronState.None:
                if(m_isStateChanged == true) {
                    m_isStateChanged = false;
                }
                break;
            case HeronState.Idle:
                if(m_isStateChanged == true) {
                    m_isStateChanged = false;
                }

                MoveToBasePos();
                break;
            case HeronState.Battle:
                if(m_isStateChanged == true) {
                    m_isStateChanged = false;
                }

                // 공주는 멈추면 화살 스킬도 쓰지 않고, 뒷걸음질 치니
                // 펫 버그 수정... 펫에게 공격 대상 캐릭이 죽으면 계속 SearchTarget에서 걸림... 그래서 MoveAbleMove도 못했는데
                // 어떻게 계속 속도 처리를 했었는지... 암튼 공주와 펫 이동 처리는 위로 뺌...
                if(m_ArmyType == ArmyType.Princess && m_isAttcking == false) {
                    // Princesses and pets return here before the attack timer, so their interval
                    // does not tick while they are not attacking.
                    MoveAbleMove();
                    return;
                }
                
                if(m_ArmyType == ArmyType.Pet && m_isAttcking == false) {
                    MoveAbleMove();
                   
                    return;
                }

                // The interval counts down only in Battle and only for units that get this far.
                m_fAttackInterval -= Time.deltaTime;

                bool canAttack = true;
                // m_UseSkillOn starts an attack at once, even mid-attack or before the interval
                // ends.
                if((m_isAttcking == false && m_fAttackInterval < 0.0f) || m_UseSkillOn) {
                    // For example, AttackSpeed = 1.5 with a 1.5 speed buff gives one attack per second.
                    m_fAttackInterval = m_StateValue.AttackSpeed / Main.st_BattleManager.GetArtifactAttackSpeedBuff(this);

                    int  skillIndex = GetSkillArrayIndex();
					m_iCurSkillIndex = skillIndex;
                    // If the slot's skill id has no row, skill is null and no attack starts, but
                    // the interval has already been reloaded.
                    SkillTable skill = Main.st_GameTableManager.Find_SKT_Table(m_SkillIDs[skillIndex]);

					if(m_isAlly && m_ArmyType == ArmyType.Healer && skillIndex != 3 && Main.st_BattleManager.GetAliveCnt(true) == 1) { // 아군일때, 힐러가 스킬사용중이 아니고, 힐러 한명만 살아있다...
						skill = Main.st_GameTableManager.Find_SKT_Table(0); // 무조건 기본공격!
					}

                    if(skill != null) {
						Heron target;
						// Slot 3 searches with the last argument true, other slots with false.
						if(m_iCurSkillIndex == 3)
							target = Main.st_BattleManager.SerchTarget(skill.SEARCH_TYPE, this, true);
						else
							target = Main.st_BattleManager.SerchTarget(skill.SEARCH_TYPE, this, false);

                        if(skill.SEARCH_TYPE != SearchTargetType.None && target == null) { // 나에게 영향을 주는 스킬이 아닌데 타겟이 없다면, 아무것도 체크 안한다.
                            canAttack = false;
                        }

                        if(canAttack) {
                            switch(skillIndex) {
                                case 0:
                                    SetAnimation("attack1", true);
                                    break;
                                case 1:
                                    SetAnimation("attack2", true);
                                    break;
                                case 2:
                                    SetAnimation("attack3", true);
                                    break;
                                case 3:
                                    SetAnimation("skill", true);
									ShowSkillText(skill);
                                    break;
                            }

                            m_AttackData      = CreateAttackData(target, skill, skillIndex);

                            // Skill attacks are marked and run their passive procs when created,
                            // before the hit lands.
                            if(skillIndex == 3) {
                                m_AttackData.IsSkill = true;
                                m_iPassiveNoMPSkillAttackCnt++;
                                ProcessSkillAttackPassive(m_AttackData);
                            }

                            // PVE 인트로 화살 스킬 1회 발동...
                            if(m_StateValue.IsBoss && Main.st_Stage.GetCurStageTable().INDEX == 10000) {
                                if(m_isFirstIntroSkill == true) {
                                    m_isFirstIntroSkill = false;
                                    Main.st_StageWindowManager.ShowIntroTip(1);
                                    Main.st_BattleMPManager.AddMP(true, 0, 100);
                                }
                            }

                            m_isAttcking = true;

                            // 공격체가 화살인데, 
                            if(m_StateValue.CharData.charTable.Kind == 0 && skillIndex == 3 && m_AttackData != null) {
                                Main.st_ArrowManager.CreateArrow(m_AttackData);

                                // 타격이펙트...
                                if(Main.st_OptionWindow.GetOptionOnOffState(OptionTypeIndex.BattleEffect)) {
                                    m_HitEffectPack.PlayEffect(m_AttackData.Skill.ADD_TARGET_EFFECT);
                                }

                                m_AttackData = null;
                                
                                m_isAttcking = false;
                            }
                        }
                    }
                }

                if(m_isAttcking == false) {
                    SetAnimation("run");
                    
                    MoveAbleMove();
                }

                // Army type value 0 also keeps walking during an attack.
                if(m_isAttcking == true && ( (int)m_ArmyType == 0)) {
                    MoveAbleMove();
                }

                break;
            // The setup runs once through m_isStateChanged: the die animation is forced, the HP
            // bar hidden and the die material set. Enemies are disabled 10 s after death; allies
            // stay in Die.
            case HeronState.Die:
                if(m_isStateChanged == true) {
                    m_isStateChanged = false;

                    m_isDead = true;

                    SetAnimation("die", true);

                    m_HPBarRoot.SetActive(false);

                    ChangeMaterial(Main.st_BattleManager.m_DieMaterial);
                }
                m_fDieTime += Time.deltaTime;
                
                if(m_fDieTime > 10f && !m_isAlly) {
                    Disable();
                }
                break;
        }
    }

    /// <summary>
    /// Pets never change animation. While attacking, only forced calls play; a forced call restarts
    /// the clip from time 0 on layer 0, while an unforced one leaves a clip that is already playing
    /// alone.
    /// </summary>
    public void SetAnimation(string aniName, bool force = false) {
        if(m_ArmyType == ArmyType.Pet) return;
        if(m_isAttcking && force == false) return;

        if(force) {
            m_Animator.Play(aniName, 0, 0.0f);
        } else {
            m_Animator.Play(aniName);
        }
    }

	/// <summary>
	/// Shows the hit material for 0.1 s, then restores the die or normal material depending on
	/// whether the unit died in the meantime. It goes through ChangeMaterial, so princesses and
	/// pets never flash.
	/// </summary>
	IEnumerator FlashSprites(Renderer[] renderers, int count, float interval, bool flag = false) {
        ChangeMaterial(Main.st_BattleManager.m_HitMaterial);

        yield return new WaitForSeconds(0.1f);

        if(m_isDead) {
            ChangeMaterial(Main.st_BattleManager.m_DieMaterial);
        } else {
            ChangeMaterial(Main.st_BattleManager.m_NorMaterial);
        }
    }

    #region Other names of the members above

    // What the callers read under other names: the unit's live stats (m_StateValue), its hero record
    // (m_CharData), the pool's in-use flag (m_isActive, cleared by Disable) and its army type.
    public CharStateValue m_CharStat { get { return m_StateValue; } set { m_StateValue = value; } }
    /// <summary>
    /// Each alias reads and writes the same backing field, so a set through any name replaces
    /// m_StateValue for all of them.
    /// </summary>
    public CharStateValue m_HeronBm { get { return m_StateValue; } set { m_StateValue = value; } }
    public CharStateValue m_cStat { get { return m_StateValue; } set { m_StateValue = value; } }
    public CharStateValue m_AzitInfo { get { return m_StateValue; } set { m_StateValue = value; } }
    public CharStateValue m_BossInfo { get { return m_StateValue; } set { m_StateValue = value; } }
    public CharStateValue Status { get { return m_StateValue; } set { m_StateValue = value; } }
    /// <summary>
    /// HeroData and m_pCUT both wrap m_CharData; setting them does not rerun Init, so the army
    /// type, skills and sprite keep the old record's values.
    /// </summary>
    public CharInvenData HeroData { get { return m_CharData; } set { m_CharData = value; } }
    public CharInvenData m_pCUT { get { return m_CharData; } set { m_CharData = value; } }
    /// <summary>
    /// Writing m_bInUse sets m_isActive directly; Disable is the only method here that clears it.
    /// </summary>
    public bool m_bInUse { get { return m_isActive; } set { m_isActive = value; } }
    public ArmyType m_eArmyType { get { return m_ArmyType; } set { m_ArmyType = value; } }

    #endregion
}
