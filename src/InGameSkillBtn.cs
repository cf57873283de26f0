/*
 * Drives a skill button through a cooldown cycle from Update. RESTORE counts down and drains the
 * gauge while the collider is off. RESTORECOMPLETE plays the restore effect, and ENABLE turns the
 * collider back on until a click starts RESTORE again. Init sets the cooldown length and enters
 * RESTORE. SetState only records the new state, so each state's entry block runs on the next
 * Update.
 */
using UnityEngine;

public class InGameSkillBtn : MonoBehaviour 
{
    // Will shown during the restore on the btn.
	public UISpriteAnimation2       m_SkillRestoreEffectObj;
    // Will activated when restore effect deactivated.
    public UISpriteAnimation2       m_SkillEnableEffectObj;
    public UISlider                 m_SkillRestoreGauge;
    public Collider                 m_BtnCollider; // For disable collision.
    public UILabel                  m_LeftTimeLabel; // For free Skill btn.



    public InGameSkillBtnState      m_State;
    private InGameSkillType         m_SkillType;
    bool                            m_bInfinity;


    /// <summary>
    /// SetState sets this to true so the matching case in Update runs its one-time entry block,
    /// which clears it again.
    /// </summary>
    private bool                    m_isFirstInState       = true;
    private float                   m_fRestoreTime         = 1f;
    private float                   m_fDelta               = 1f;



    public UISprite m_BossImageSprite;
    public UILabel m_BossCallPrice;
    public BossTable m_pBST;

    private void SetBoss(BossTable pData)
    {
        m_pBST = pData;
        // {0:00} pads to two digits, so a charImageI of 7 gives ui_charimage_07.
        m_BossImageSprite.spriteName = string.Format("ui_charimage_{0:00}", m_pBST.charImageI);
        m_BossCallPrice.text = string.Format("{0:N0}",m_pBST.costNum);
    }

    void Start()
    {
       
    }


    /// <summary>
    /// An infinite button uses restoreTime only for its first cooldown; RESTORECOMPLETE then
    /// replaces it with 999999.
    /// </summary>
    public void Init(float restoreTime, InGameSkillType skillType, bool infine = false)
    {
        m_SkillType             = skillType;
        m_fRestoreTime          = restoreTime;
        m_bInfinity             = infine;

        if (m_LeftTimeLabel != null)
            m_LeftTimeLabel.text = string.Empty;

        SetState(InGameSkillBtnState.RESTORE);
    }

    // Call by NGUI.
    public void ClickBtn()
    {
        // This only compares the balance with costNum and deducts nothing, so m_pBST must hold a
        // table for any MYUNIT button.
        if (m_SkillType == InGameSkillType.MYUNIT)
        {
            if (Main.st_UserData.m_InGameTotalGoldController.GetValue() < m_pBST.costNum)
                return;
        }

        if (m_State == InGameSkillBtnState.ENABLE)
        {
            SetState(InGameSkillBtnState.RESTORE);
        }
    }

    public void SetState(InGameSkillBtnState state)
    {
        m_State                 = state;
        m_isFirstInState        = true;
    }

    void Update()
    {
        switch (m_State)
        {
            case InGameSkillBtnState.NONE:
                if (m_isFirstInState)
                {
                    m_isFirstInState        = false;
                }
                break;
            case InGameSkillBtnState.RESTORE:
                if (m_isFirstInState)
                {
                    m_isFirstInState = false;
                    m_SkillEnableEffectObj.gameObject.SetActive(false);
                    m_BtnCollider.enabled = false;
                    // The countdown restarts from the full restore time on every entry.
                    m_fDelta = m_fRestoreTime;
                }
                // The check comes before the subtraction, so completion is seen one frame after
                // the countdown reaches zero.
                if (m_fDelta <= 0)
                {
                    SetState(InGameSkillBtnState.RESTORECOMPLETE);
                }
                else
                {
                    m_fDelta -= Time.deltaTime;
                    // The gauge drains from 1 to 0: with a 20 second restore, 5 seconds in
                    // m_fDelta is 15 and the gauge shows 0.75.
                    m_SkillRestoreGauge.value = Mathf.Clamp01(m_fDelta / m_fRestoreTime);
                }
                break;
            case InGameSkillBtnState.RESTORECOMPLETE:
                if (m_isFirstInState)
                {
                    m_isFirstInState             = false;

                    // Restore Gauge animation start
                    m_SkillRestoreGauge.value = 0;
                    m_SkillRestoreEffectObj.gameObject.SetActive(true);

                    if (m_bInfinity)
                        m_fRestoreTime = 999999;
                    
                    if (m_LeftTimeLabel != null)
                        m_LeftTimeLabel.text = string.Empty;

                }

                // The code waits until the restore effect object has been deactivated elsewhere;
                // only then does the enable effect show and the state move to ENABLE.
                if (!m_SkillRestoreEffectObj.gameObject.activeSelf)
                {
                    m_SkillEnableEffectObj.gameObject.SetActive(true);
                    SetState(InGameSkillBtnState.ENABLE);
                }
                break;
            case InGameSkillBtnState.ENABLE:
                if (m_isFirstInState)
                {
                    m_isFirstInState        = false;
                    m_BtnCollider.enabled   = true;
                }
                break;
        }
    }
}
