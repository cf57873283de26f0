/*
 * Keeps one currency amount and eases its label toward it. SetValue stores a new target and
 * restarts the ease, and Update moves the shown number toward the target, rewriting the label only
 * when it changes. SetValue also reports increases to analytics by label id, while AddValue
 * changes the amount with sounds only. InitGUI must bind the label before the first Update.
 */
using UnityEngine;

public class ValueController : MonoBehaviour
{
    private UILabel     m_ValueLabel;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong
                        m_iValue;
    private double      m_dShowValue;
    private bool        m_bPlusSign;
    private int         m_iLabelID;
    /// <summary>
    /// Starts at -1 so the first Update always writes the label.
    /// </summary>
    private double      m_dPrevShowValue    = -1d;
    /// <summary>
    /// Starts at 1, so an amount changed before any SetValue shows at once instead of easing.
    /// </summary>
    private float       m_fLerpTime         = 1f;
    private bool        m_bFirstSet         = true;

    public void InitGUI(int iLabelID, bool bPlusSign = false)
    {
        m_iLabelID          = iLabelID;
        m_ValueLabel        = NGUI_IDManager.FindInID<UILabel>(iLabelID);
        m_ValueLabel.text   = "0";
        m_bPlusSign         = bPlusSign;
    }

    private double Lerp(double from, double to, float t)
    {
        return (to - from) * Mathf.Clamp(t, 0f, 1f) + from;
    }

    private double Abs(double value)
    {
        double result = value;
        if (value < 0d)
            result *= -1d;
        return result;
    }

    void Update()
    {
        long iValue = m_iValue;
        // Each frame the shown value moves the fraction t of the remaining gap, with t growing by
        // frame time from 0 after SetValue. From 0 to 1000 at 0.1 s frames, it shows 0, then 100,
        // then 280, and lands exactly once t reaches 1.
        m_dShowValue = Lerp(m_dShowValue, iValue, m_fLerpTime);
        m_fLerpTime += Time.deltaTime;

        if (m_dShowValue != m_dPrevShowValue)
        {
            m_dPrevShowValue = m_dShowValue;

            // With m_bPlusSign, a '+' appears only while the shown value is above zero.
            if (!m_bPlusSign)
            {
                // Within 0.01 of the target the exact integer is printed; otherwise the eased
                // value is formatted with N0 rounding.
                if (Abs(iValue - m_dShowValue) < 0.01f)
                    m_ValueLabel.text = string.Format("{0:N0}", iValue);
                else
                    m_ValueLabel.text = string.Format("{0:N0}", m_dPrevShowValue);
            }
            else if (m_dShowValue > 0d)
            {
                if (Abs(iValue - m_dShowValue) < 0.01f)
                    m_ValueLabel.text = string.Format("+{0:N0}", iValue);
                else
                    m_ValueLabel.text = string.Format("+{0:N0}", m_dPrevShowValue);
            }
            else if (Abs(iValue - m_dShowValue) < 0.01f)
            {
                m_ValueLabel.text = string.Format("{0:N0}", iValue);
            }
            else
            {
                m_ValueLabel.text = string.Format("{0:N0}", m_dPrevShowValue);
            }
        }
    }

    public bool isEnoughValue(long iNeed)
    {
        if (m_iValue >= iNeed)
            return true;
        return false;
    }

    public Vector3 GetValueUIPos()
    {
        return m_ValueLabel.transform.position;
    }

    public long GetValue()
    {
        return m_iValue;
    }

    public void ResetValue()
    {
        m_iValue = 0L;
    }

    public void SetValue(long iValue)
    {
        // The first SetValue is never reported; later increases are reported by label id, while
        // decreases and other ids are not.
        if (!m_bFirstSet)
        {
            int iAdded = (int)(iValue - GetValue());
            if (iAdded > 0)
            {
                switch (m_iLabelID)
                {
                    case 6141:
                        Main.st_googleAnalytics.AddRuby(iAdded);
                        break;
                    case 6140:
                        Main.st_googleAnalytics.AddGold(iAdded);
                        break;
                    case 6145:
                        Main.st_googleAnalytics.AddTicket(iAdded);
                        break;
                    case 6146:
                        Main.st_googleAnalytics.AddPWChest(iAdded);
                        break;
                    case 6147:
                        Main.st_googleAnalytics.AddEnchantStoneChest(iAdded);
                        break;
                }
            }
        }
        m_bFirstSet = false;

        // No coin sound plays when the old amount is 0, so filling an empty counter is silent.
        if (m_iValue < iValue && m_iValue != 0L)
            Main.st_SFXManager.PlaySound("GetCoin2", false, 1f);

        m_iValue    = iValue;
        m_fLerpTime = 0f;
    }

    public void AddValue(long iValue)
    {
        if (iValue > 0L)
            Main.st_SFXManager.PlaySound("GetCoin2", false, 1f);

        if (iValue < 0L)
            Main.st_SFXManager.PlaySound("money_out", false, 1f);

        // AddValue leaves m_fLerpTime as it is, so once an earlier ease has finished, the label
        // jumps straight to the new amount.
        m_iValue = (long)m_iValue + iValue;
    }
}
