/*
 * Shows one hero's portrait, level, attack, HP and experience during a battle, and animates
 * experience gain on the stage and raid result screens. Init fills the fixed fields from the
 * hero's character data and resets the animation state. After that, Update runs one of two
 * per-frame paths, chosen by the open type passed to Init. The stage path tracks HP and death. The
 * result path waits one second, eases the displayed experience toward the hero's stored total, and
 * pops the level-up panel whenever the displayed level changes. ShowGetExp is called from outside
 * to pop up the gained amount.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class InGameCharStat : MonoBehaviour
{
    public UISprite m_GradeBG;
    public UISprite m_FaceSprite;
    public UILabel m_LevelLabel;
    public UILabel m_AtkLabel;
    public UILabel m_HPLabel;
    public UISlider m_HpBar;
    public UISlider m_ExpBar;
    public GameObject m_DieRoot;

    /// <summary>
    /// Null until Init receives a hero, and both Update paths and ShowGetExp do nothing while it is
    /// null.
    /// </summary>
    Heron m_Heron;
    /// <summary>
    /// Experience value currently drawn on the bar, kept as a float so the result animation can
    /// move it in fractional steps toward the stored integer total.
    /// </summary>
    float m_FinalExp;
    /// <summary>
    /// Level matching m_FinalExp, compared each frame so a level-up is detected only once per
    /// change.
    /// </summary>
    int m_ProgressLevel;

    public UIPanel m_LevelUpPanel;

    /// <summary>
    /// Seconds still to wait after a result window appears before the experience animation starts;
    /// set back to one whenever neither result window is visible.
    /// </summary>
    float m_FirstDisplay = 1.0f;
    /// <summary>
    /// Elapsed animation time that drives the easing factor; it is reset only in Init.
    /// </summary>
    float m_TimeForIncrease = 0f;

    InGameCharStatOpenType m_OpenType;

    public UILabel m_GetExpValueLabel;
    public UILabel m_AttackDamageLabel;
    public UILabel m_EnchantOptionLabel;

    void Start()
    {
    }
    
    /// <summary>
    /// With a null hero only the open type is stored and the object is hidden, so the remaining
    /// fields keep whatever they held before.
    /// </summary>
    public void Init(Heron heron, InGameCharStatOpenType openType)
    {
        m_OpenType = openType;
        if (heron == null)
        {   
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        
        m_GradeBG.spriteName = "box_1grade";

        m_Heron = heron;
        m_GradeBG.spriteName = string.Format("box_{0}grade", m_Heron.m_pCUT.m_iGradeType);
        m_FaceSprite.spriteName = m_Heron.m_pCUT.m_pCHT.m_FaceSpriteName;
        m_LevelLabel.text = string.Format("Lv.{0}", Main.st_CharacterManager.GetLevel(m_Heron.m_pCUT.m_iExp));

        float atk = Main.st_CharacterManager.GetAttackPoint(m_Heron.m_pCUT, true);
        float finalAtk = Main.st_CharacterManager.GetAttackPoint(m_Heron.m_pCUT, false);

        m_AtkLabel.text = string.Format("{0:N0}", finalAtk);
        m_HPLabel.text = string.Format("{0:N0}", m_Heron.m_HeronBm.m_fHP);

        // Starts the animated experience at the hero's current total, so the result path moves
        // only once that total changes later.
        m_FinalExp = m_Heron.m_pCUT.m_iExp;
        m_ProgressLevel = Main.st_CharacterManager.GetLevel((int)m_FinalExp);

        m_ExpBar.value = Main.st_CharacterManager.GetExpGauge((int)m_FinalExp);

        // The experience bar is shown only in Normal stages.
        if (Main.st_Stage.m_StageType == StageType.Normal)
        {
            m_ExpBar.gameObject.SetActive(true);
        }
        else
        {
            m_ExpBar.gameObject.SetActive(false);
        }
        
        // The enchant summary averages four option slots as fractions of each buff's maximum, and
        // slots holding -1 are empty; for example, slots at 60/100 and 100/100 with two empty give
        // div 1.6, then 1.6 / 4 * 100 = 40 shown as 40%.
        if (m_EnchantOptionLabel != null)
        {
            float div = 0f;
            bool option = false;
            for (int i = 0; i < 4; ++i)
            {
                if (m_Heron.m_pCUT.m_iEnchantOptionIndex[i] != -1)
                {
                    option = true;

                    BuffTable bft = Main.st_GameTableManager.m_BUF[m_Heron.m_pCUT.m_iEnchantOptionIndex[i]];
                    if (bft != null)
                    {
                       div += (float)m_Heron.m_pCUT.m_iEnchantOptionValue[i] / (float)bft.m_iMaxValue;
                    }
                }
            }

            // When all four slots are -1 the label is cleared, and the total is always divided by
            // four whatever the number of filled slots.
            if (option)
            {
                m_EnchantOptionLabel.text = string.Format("[22ff22]{0:N0}%[-]", (div / 4.0f) * 100.0f);
            }
            else
            {
                m_EnchantOptionLabel.text = string.Empty;
            }
        }
        
        // Hides the death marker and restarts the easing clock so a reused widget begins fresh.
        m_DieRoot.SetActive(false);
        m_TimeForIncrease = 0f;
    }

    void Update()
    {
        // Any open type other than StageType takes the result-window path.
        if ( m_OpenType == InGameCharStatOpenType.StageType)
        {
            UpdateStageType();
        }
        else
        {         
            UpdateResultWindowType();
        }


    }
    /// <summary>
    /// Runs only while the stage window is visible; a dead hero shows the death marker with an
    /// empty HP bar, otherwise the bar shows current HP over maximum HP.
    /// </summary>
    void UpdateStageType()
    {
        if (!Main.st_StageWindowManager.m_isVisible)
        {
            return;
        }

        if (m_Heron == null)
        {
            return;
        }

        if (m_Heron.isDie())
        {
            m_DieRoot.SetActive(true);
            m_HpBar.value = 0f;
            return;
        }
        else
        {
            m_DieRoot.SetActive(false);
            m_HpBar.value = (float)m_Heron.m_HeronBm.m_fHP / (float)m_Heron.m_HeronBm.m_fMaxHP;
        }

        // The attack damage label is refreshed only when the player's nickname equals the literal
        // checked here.
        if (Main.st_UserData.m_UserInfo.m_NickName == "TestUser")
        {
            m_AttackDamageLabel.text = string.Format("{0:N0}", m_Heron.m_HeronBm.m_fAttackDamage);
        }

    }
    /// <summary>
    /// Drives the experience count-up on the stage or raid result window.
    /// </summary>
    void UpdateResultWindowType()
    {
        bool isResultWindow = false;

        if ( Main.st_StageResultWindow.m_isVisible == true||
            Main.st_RaidResultWindow.m_isVisible == true)
        {
            isResultWindow = true;
            
        }

        // Result Window 가 보이지 않으면, 
        if ( isResultWindow == false)
        {
            m_FirstDisplay = 1.0f;
            return;
        }

        // Result Window 가 보이면...
        if (m_Heron == null)
        {
            return;
        }
        // The one-second delay counts down only while a result window is open and a hero is set.
        m_FirstDisplay -= Time.deltaTime;

        // First Show Count 가 넘어가지 못했으면... 
        if (m_FirstDisplay > 0.0f)
        {
            return;
        }

        // Stops easing once the float exactly equals the stored integer experience.
        if (m_FinalExp != m_Heron.m_pCUT.m_iExp)
        {
            // The easing factor grows with elapsed time, and Mathf.Lerp clamps it at 1, so the gap
            // closes faster each frame and is closed by three seconds; going from 100 to 400, at
            // 1.5 seconds the factor is 0.5 and half the remaining gap is covered that frame.
            m_FinalExp = Mathf.Lerp(m_FinalExp, m_Heron.m_pCUT.m_iExp, m_TimeForIncrease / 3.0f);
            m_TimeForIncrease += Time.deltaTime;

            int tempLevel = Main.st_CharacterManager.GetLevel((int)m_FinalExp);
            // Several levels crossed in one frame produce a single label update and one level-up
            // effect.
            if (tempLevel != m_ProgressLevel)
            {
                m_ProgressLevel = tempLevel;
                m_LevelLabel.text = string.Format("Lv.{0}", m_ProgressLevel);

                // 화면에 이펙트 효과..
                ShowLevelUp();
            }

        }

        // The bar is redrawn every frame after the delay, even when no easing happened.
        m_ExpBar.value = Main.st_CharacterManager.GetExpGauge((int)m_FinalExp);
    
    }

    /// <summary>
    /// Fades the level-up panel from full to zero alpha over 0.25 seconds and deactivates it when
    /// the tween finishes.
    /// </summary>
    void disapear()
    {
        LeanTween.value(gameObject, 1.0f, 0.0f, 0.25f).setOnUpdate((float alpha) =>
        {
            m_LevelUpPanel.alpha = alpha;
        }).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
        {
            m_LevelUpPanel.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Shows "+N" with thousands separators, for example 1500 becomes "+1,500", or "Max" when the
    /// hero's level is at or above the grade's maximum level.
    /// </summary>
    public void ShowGetExp(int expValue)
    {
        if ( m_Heron == null )
            return;

        // 텍스트 결정 부분 
        m_GetExpValueLabel.text = string.Format("+{0:N0}", expValue);
        
        int heroLevel = Main.st_CharacterManager.GetLevel(m_Heron.m_pCUT.m_iExp);

        int maxHeroLevel = Main.st_CharacterManager.GetMaxLevel(m_Heron.m_pCUT.m_iGradeType);
        if (heroLevel >= maxHeroLevel)
        {
            m_GetExpValueLabel.text = string.Format("{0}", "Max");
        }

        // 텍스트 결정 부분..
        m_GetExpValueLabel.gameObject.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        // The label starts flattened to zero height and is stretched back to full height over 0.25
        // seconds.
        m_GetExpValueLabel.gameObject.SetActive(true);

        LeanTween.scaleY(m_GetExpValueLabel.gameObject, 1.0f, 0.25f).setEase(LeanTweenType.easeInQuart).setLoopClamp().setRepeat(1);
    }

    /// <summary>
    /// Opens the panel at full alpha with the same vertical stretch, then calls disapear after one
    /// second to fade it out.
    /// </summary>
    void ShowLevelUp()
    {
        m_LevelUpPanel.gameObject.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        m_LevelUpPanel.gameObject.SetActive(true);
        m_LevelUpPanel.alpha = 1.0f;

        LeanTween.scaleY(m_LevelUpPanel.gameObject, 1.0f, 0.25f).setEase(LeanTweenType.easeInQuart).setLoopClamp().setRepeat(1);
        LeanTween.delayedCall(gameObject, 1.0f, disapear);
    }

}
