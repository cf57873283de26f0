/*
 * Lets the player turn a chosen number of owned runes into pet experience in exchange for gold.
 * OpenWindow sets the rune and a starting count, the slider's onChange handler changes that count,
 * and UpdateWindow works out the gold price and expected experience from the rune grade and the
 * count. The OK button checks gold against that price and starts a coroutine that posts an
 * encrypted request through the shared server layer. RES_AddPetExp applies the reply to rune
 * counts, pet experience and gold. The selected rune, count and price are fields shared by every
 * step, so InitGUI and then OpenWindow must run before the slider or button are used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PetExpRuneWindow : MonoBehaviour
{
    public int m_iDebugPrice = 10;

    private RuneExplainSlot runeExplainSlot;
    private UILabel m_bundleEachItemCnt;
    private UILabel m_itemCntLabel;
    private UISlider m_bundleSlider;
    private UILabel m_needGoldLabel;
    private UILabel gainPetExpLabel;
    private UIButton m_OKBtn;

    public GameObject m_RootObject;
    public bool m_isVisible = false;
    /// <summary>
    /// Number of runes to convert. OpenWindow clamps it to the owned count and sets it to 0 for an
    /// empty stack, and the slider handler never lets it fall below 1.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_bundleEachItemObscuredCnt;
    private long m_CalculatedPrice = 0;
    private RuneTable selectedRune;
    /// <summary>
    /// When false, the next onChange call keeps the count that OpenWindow chose instead of reading
    /// it from the slider.
    /// </summary>
    private bool m_bIsSilderMoveing = false;
    /// <summary>
    /// Starts at -1 so the first open always counts as a new rune and resets the count.
    /// </summary>
    private int prevRuneindex = -1;

    public void InitGUI()
    {
        // All widget lookups and event hookups happen here, so this must run once before any
        // OpenWindow call.
        m_RootObject = NGUI_IDManager.FindInID<Transform>(12100).gameObject;
        runeExplainSlot = NGUI_IDManager.FindInID<RuneExplainSlot>(12101);
        m_bundleEachItemCnt = NGUI_IDManager.FindInID<UILabel>(12102);
        m_itemCntLabel = NGUI_IDManager.FindInID<UILabel>(12104);
        m_bundleSlider = NGUI_IDManager.FindInID<UISlider>(12105);
        m_needGoldLabel = NGUI_IDManager.FindInID<UILabel>(12107);
        gainPetExpLabel = NGUI_IDManager.FindInID<UILabel>(12110);
        m_OKBtn = NGUI_IDManager.FindInID<UIButton>(12108);

        EventDelegate.Add(this.m_bundleSlider.onChange, new EventDelegate.Callback(this.ChangeItemCntSlider));
        NGUI_IDManager.SetButtonEvent(12108, gameObject, "ClickBtn");
        NGUI_IDManager.SetButtonEvent(12109, gameObject, "CloseWindow");
    }

    private void ClickBtn()
    {
        // The price compared here is the one last computed by UpdateWindow for the current count.
        if (Main.st_UserData.m_GoldController.m_iValue >= m_CalculatedPrice)
        {
            StartCoroutine("REQ_AddPetExp");
        }
        else
        {
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
        }
    }

    public void ChangeItemCntSlider()
    {
        if (m_bIsSilderMoveing)
        {
            // The count comes from the slider position, rounded up, e.g. value 0.5 with 4 steps
            // gives 2 + 0.999 = 2.999, which is 2; value 0 gives 0, which is raised to 1 below.
            m_bundleEachItemObscuredCnt = (int)(m_bundleSlider.value * (m_bundleSlider.numberOfSteps) + (0.999f)); //만든 개수 갱신.
            if (m_bundleEachItemObscuredCnt == 0)
                m_bundleEachItemObscuredCnt = 1;
        }
        UpdateWindow();

        // Later slider moves recompute the count; only the call right after OpenWindow can skip
        // it.
        m_bIsSilderMoveing = true;
    }

    private void UpdateWindow()
    {
        m_itemCntLabel.text = string.Format("{0}", m_bundleEachItemObscuredCnt);
        // Price is grade squared times one million per rune, e.g. grade 2 with 3 runes gives 4 *
        // 1,000,000 * 3 = 12,000,000 gold.
        m_CalculatedPrice = (long)Mathf.Pow(selectedRune.Grade, 2) * 1000000 * m_bundleEachItemObscuredCnt;

        float gainPetExp = 0f;

        // Grades other than 1 to 3 leave the shown experience at 0; grade 2 with 3 runes shows
        // 30.0.
        switch (selectedRune.Grade)
        {
            case 1: gainPetExp = 0.1f * m_bundleEachItemObscuredCnt; break;
            case 2: gainPetExp = 10f * m_bundleEachItemObscuredCnt; break;
            case 3: gainPetExp = 100f * m_bundleEachItemObscuredCnt; break;
        }

        m_needGoldLabel.text = string.Format("{0:N0}", m_CalculatedPrice);
        gainPetExpLabel.text = string.Format("{0:F1}", gainPetExp);
    }

    // A rune kept as a material item opens with the rune of the same index.
    public void OpenWindow(MaterialItemTable runeItem)
    {
        OpenWindow(Main.st_GameTableManager.Find_RNT_Table(runeItem.INDEX));
    }

    public void OpenWindow(RuneTable runeTable)
    {
        selectedRune = runeTable;
        m_bIsSilderMoveing = false;

        // The whole owned stack is the upper limit for the count.
        var maxCount = (int)selectedRune.HaveCount;
        var cnt = maxCount;
        runeExplainSlot.SetData(selectedRune.Index);

        // Opening a different rune, or opening while hidden, starts at the full stack; reopening
        // the same rune while visible keeps the earlier count unless it is now too large.
        if (!m_isVisible || selectedRune.Index != prevRuneindex)
        {
            cnt = maxCount;
            m_bundleEachItemObscuredCnt = cnt;
            m_bIsSilderMoveing = true;
        }
        
        prevRuneindex = selectedRune.Index;

        if (maxCount < cnt)
        {
            cnt = maxCount;
        }

        // Clamps a kept count after the stack shrank, e.g. after a conversion used some runes.
        if (m_bundleEachItemObscuredCnt > cnt)
        {
            m_bundleEachItemObscuredCnt = (int)cnt;
            m_bIsSilderMoveing = true;
        }

        // With nothing owned, the button is disabled and the slider hidden, so no request can be
        // sent for 0 runes.
        if (cnt == 0)
        {
            //보유량이 0일때.
            m_bundleEachItemObscuredCnt = 0;
            m_OKBtn.isEnabled = false;

            m_needGoldLabel.text = string.Empty;
            m_itemCntLabel.text = string.Format("0");

            m_bundleSlider.gameObject.SetActive(false);
        }
        else
        {
            m_OKBtn.isEnabled = true;

            //슬라이더 갱신.
            if (cnt >= 2)
            {
                // A single rune needs no choice, so the slider is hidden but still given its step
                // count.
                m_bundleSlider.numberOfSteps = (int)cnt;
                m_bundleSlider.gameObject.SetActive(true);
            }
            else
            {
                m_bundleSlider.numberOfSteps = (int)cnt;
                m_bundleSlider.gameObject.SetActive(false);
            }
            // Places the slider at count / owned, e.g. 2 of 4 runes puts it at 0.5.
            m_bundleSlider.value = ((1f / (float)cnt) * ((int)m_bundleEachItemObscuredCnt));
        }

        UpdateWindow();
        CommonFuctions.ActiveSubBtnState(m_OKBtn);
        
        m_isVisible = true;
        m_RootObject.SetActive(true);

    }

    public void CloseWindow()
    {
        m_isVisible = false;
        m_RootObject.SetActive(false);
    }

    private IEnumerator REQ_AddPetExp()
    {
        // Polls every 0.1 seconds until the shared server layer has no request in flight, because
        // this coroutine reuses its single www slot.
        while (Main.st_PHPServerLayer.isSending())
        {
            yield return new WaitForSeconds(0.1f);
        }

        var form = new WWWForm();
        var crypt = new Dictionary<string, string>();
        crypt.Add("select", "addpetexp");
        crypt.Add("UserID", Main.st_UserData.m_UserInfo.m_strUserID);
        crypt.Add("RuneIndex", selectedRune.Index.ToString());
        crypt.Add("extractcnt", m_bundleEachItemObscuredCnt.ToString());
        crypt.Add("runegrade", selectedRune.Grade.ToString());
        // The request fields are encrypted together and sent as one form field named data.
        form.AddField("data", AES256.GetEncryptString(crypt));

        // The request is stored on the shared server layer, which the calls below then send, wait
        // on and parse.
        Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
        Main.st_PHPServerLayer.SentPacket();

        yield return Main.st_PHPServerLayer.www;

        // Runs only after the yield above, once the download has finished.
        Main.st_PHPServerLayer.ReceivePacket();
        Main.st_PHPServerLayer.ParseDownloadData();
    }

    public string RES_AddPetExp(string errorCode,string data)
    {
        switch (errorCode)
        {
            case "0":
                {
                    Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
                }break;
            case "1":
                {
                    // Rows are separated by '&' and fields by '`'; fields 1 to 4 hold rune index,
                    // new rune count, new gold and new total pet experience.
                    string[] rows = data.Split('&');
                    string[][] fields = new string[rows.Length][];
                    for (int i = 0; i < rows.Length; ++i)
                    {
                        fields[i] = rows[i].Split('`');
                    }
                    // The last row is skipped, so data such as "a&b&" handles the two rows before
                    // the trailing empty one.
                    for (int i = 0; i < fields.Length - 1; ++i)
                    {
                        int runeIndex = int.Parse(fields[i][1]);
                        int runeCount = int.Parse(fields[i][2]);
                        long gold = long.Parse(fields[i][3]);
                        float petExp = float.Parse(fields[i][4]);

                        RuneTable rune = Main.st_GameTableManager.Find_RNT_Table(runeIndex);
                        if (rune != null)
                        {
                            rune.HaveCount = runeCount;
                        }

                        // The server sends the new total, so the gain shown is the new total minus
                        // the stored one, e.g. 12.5 - 2.5 = 10.00.
                        float gainedExp = petExp - (float)Main.st_UserData.m_PetExp;
                        Main.st_UserData.m_PetExp = petExp;
                        Main.st_UserData.m_GoldController.SetValue(gold);

                        string message = string.Format("펫 경험치가 {0:F2} 올랐습니다.", gainedExp);
                        Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, message);
                        // Each handled row closes this window and refreshes the pet window after
                        // the new values are stored.
                        CloseWindow();
                        Main.st_PetWindow.OpenWindow();
                    }
                }break;
            case "2":
                {

                }break;
        }


        // The error code is returned unchanged whichever branch ran.
        return errorCode;
    }
}
