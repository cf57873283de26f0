/*
 * Runs one princess skill button as a state machine that goes None, then Enable, then UseSkill,
 * then CoolTime, and back to Enable. Init fills the slot from a PrincessSkillTable row, or hides
 * it when the row is null. ClickBtn moves Enable to UseSkill, and Auto presses the button by
 * itself once per second. Update does the per-frame work. SetState raises m_bFrist, so the first
 * Update in each state runs its one-time setup, such as starting the battle manager's skill or
 * ending it, before the timers count down.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PrincessSkillSlot : MonoBehaviour
{
    public UIButton m_Btn;
    public UISprite m_SkillSprite;
    public UILabel m_SkillNameLabel;

    public UISprite m_LeftTimeGauge;
    public UILabel m_SkillLeftTimeLabel;
    public PrincessSkillTable m_pPST;
    PrincessSkillSlotState m_eState;

    bool m_bIsOurChar = false;
    int m_Slot;
    ObscuredFloat m_UseSkilTime = 0.0f;
    ObscuredFloat m_SkillCoolTime = 0.0f;

    /// <summary>
    /// While true, the next Update runs the setup block of the current state once; SetState sets it
    /// back to true.
    /// </summary>
    bool m_bFrist = true;

    /// <summary>
    /// Countdown in seconds between auto-use checks; it resets to 1 whenever it runs out.
    /// </summary>
    float mTime = 1f;
    public void Init(bool bIsOurChar, int slot, PrincessSkillTable pPST)
    {
        // A null table turns the slot off: the state becomes None and the object is hidden.
        if (pPST == null)
        {
            SetState(PrincessSkillSlotState.None);
            gameObject.SetActive(false);
            m_SkillNameLabel.text = string.Empty;
            return;
        }

        m_SkillNameLabel.text = $"{pPST.m_szName[Main.GetLan()]}";
        m_SkillSprite.spriteName = pPST.m_SpriteName;

        m_pPST = pPST;
        m_bIsOurChar = bIsOurChar;

        m_Slot = slot;

        m_LeftTimeGauge.fillAmount = 0;
        m_SkillLeftTimeLabel.text = string.Empty;

        SetState(PrincessSkillSlotState.Enable);

        gameObject.SetActive(true);
    }
    void SetState(PrincessSkillSlotState eState)
    {
        m_eState = eState;
        m_bFrist = true;
    }
    public void ClickBtn()
    {

        // Clicks count only while the stage is PLAYING, and only the Enable state reacts to them.
        if (Main.st_Stage.GetState() != GAMEROOMSTATE.PLAYING)
            return;

        if (m_eState == PrincessSkillSlotState.Enable)
        {
            SetState(PrincessSkillSlotState.UseSkill);
        }
    }

    // Use this for initialization
    void Start()
    {

    }
    void Auto()
    {
        if (m_eState != PrincessSkillSlotState.Enable)
            return;

        // Auto-use never runs in LogBridge or PVP stages.
        if (Main.st_Stage.m_StageType == StageType.LogBridge || Main.st_Stage.m_StageType == StageType.PVP)
            return;

        mTime -= Time.deltaTime;

        if (mTime > 0)
            return;

        mTime = 1;

        int nSkillSlot = 0;
        // Our side reads m_bIsSummonPrincess at m_Slot and the other side at m_Slot + 1, so slot 0
        // of the opponent reads index 1.
        nSkillSlot = 0 + m_Slot;

        if (!m_bIsOurChar)
        {
            nSkillSlot = 1 + m_Slot;
        }
        bool bEnable = Main.st_BattleManager.m_bIsSummonPrincess[nSkillSlot];
        if (!bEnable)
            return;

        // Types 1, 3, 4 and 5 fire as soon as the princess is summoned; type 2 fires only when
        // isExistLowHPChar reports a low-HP character; any other type never fires automatically.
        switch (m_pPST.m_iType)
        {
            default:
                break;
            case 1:
                ClickBtn();
                break;
            case 2:
                if (Main.st_BattleManager.isExistLowHPChar(m_bIsOurChar, m_Slot))
                    ClickBtn();
                break;
            case 3:
                ClickBtn();
                break;
            case 4:
                ClickBtn();
                break;
            case 5:
                ClickBtn();
                break;
        }
    }
    // Update is called once per frame	
    void Update()
    {
        // While the stage window is hidden, nothing advances, not even the timers.
        if (!Main.st_StageWindowManager.m_isVisible)
            return;

        Auto();

        switch (m_eState)
        {
            case PrincessSkillSlotState.None:
                break;
            case PrincessSkillSlotState.Enable:
                if (m_bFrist)
                {
                    m_bFrist = false;
                    m_SkillSprite.color = Color.white;
                    m_Btn.isEnabled = true;
                    m_SkillLeftTimeLabel.text = string.Empty;
                    m_LeftTimeGauge.fillAmount = 1;

                    m_LeftTimeGauge.invert = false;
                    m_LeftTimeGauge.color = Color.white;
                }
                break;
            case PrincessSkillSlotState.UseSkill:
                {
                    if (m_bFrist)
                    {
                        m_bFrist = false;
                        m_Btn.isEnabled = false;
                        // The gauge shows the share of keep time left; for example, 3 of 10
                        // seconds left gives a fill of 0.3.
                        m_UseSkilTime = m_pPST.m_iKeepTime;
                        m_LeftTimeGauge.invert = false;
                        m_LeftTimeGauge.color = new Color32(0xff, 0xa4, 0x00, 0xff);

                        Main.st_BattleManager.OnPrincessSkill(m_bIsOurChar, m_Slot, m_pPST);
                        if (m_bIsOurChar && m_Slot == 0 && m_pPST.m_iType == 4)
                            Main.st_StageWindowManager.ShowPrincessMPRecoveryEffect();
                        Main.st_BattleManager.SetInstantAttack(m_bIsOurChar);
                    }
                    m_UseSkilTime -= Time.deltaTime;
                    m_LeftTimeGauge.fillAmount = m_UseSkilTime / m_pPST.m_iKeepTime;

                    // Once the time reaches zero, the next frame runs the CoolTime setup.
                    if (m_UseSkilTime <= 0)
                        SetState(PrincessSkillSlotState.CoolTime);

                    UpdateLeftTimeLabel(m_UseSkilTime);
                }
                break;
            case PrincessSkillSlotState.CoolTime:
                {
                    if (m_bFrist)
                    {
                        m_bFrist = false;
                        // The inverted gauge fills as 1 minus the share left; for example, 2 of 8
                        // seconds left gives 0.75.
                        m_SkillCoolTime = m_pPST.m_iCoolTimeA;
                        m_SkillSprite.color = Color.gray;
                        m_LeftTimeGauge.invert = true;
                        m_LeftTimeGauge.color = Color.white;
                        Main.st_BattleManager.OffPrincessSkill(m_bIsOurChar, m_Slot, m_pPST);

                        // A type 1 skill puts Time.timeScale back to the current boost scale when
                        // its cooldown starts.
                        if (m_pPST.m_iType == 1)
                            Time.timeScale = Main.st_StageWindowManager.m_CurBoostTimeScale;
                    }
                    m_SkillCoolTime -= Time.deltaTime;
                    m_LeftTimeGauge.fillAmount = 1f - m_SkillCoolTime / m_pPST.m_iCoolTimeA;

                    if (m_SkillCoolTime <= 0)
                    {
                        SetState(PrincessSkillSlotState.Enable);
                    }

                    UpdateLeftTimeLabel(m_SkillCoolTime);
                }
                break;
        }
    }

    void UpdateLeftTimeLabel(float iTime)
    {
        // Cuts the time to whole seconds and shows minutes and seconds, so 125.7 becomes "02:05";
        // minutes wrap at 60.
        int endSec = (int)iTime;
        int endMin = endSec / 60;
        int endSecRe = endSec % 60;
        int endHour = endMin / 60;
        endMin = endMin % 60;

        m_SkillLeftTimeLabel.text = string.Format("{0:00}:{1:00}", endMin, endSecRe);
    }
    public void SetImmediateEnable()
    {
        // This has an effect only while a cooldown is already counting down: the next Update finds
        // the time at or below zero and returns to Enable. If the slot is in another state, the
        // CoolTime setup overwrites this value.
        m_SkillCoolTime = -1;
    }
}
