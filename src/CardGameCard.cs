/*
 * Plays one face-down card of the card game: a click reports the card to the card game window, and
 * ShowCard flips it in two rotation tweens on m_Root. The first turns it edge-on, ShowEndEvent
 * swaps in the win or loss face and turns it back, then TryEnd posts the result message.
 */
using UnityEngine;
using System.Collections;



public class CardGameCard : MonoBehaviour
{
    public GameObject m_Root;
    public UISprite m_CardImage;
    public int m_iIndex;



    /// <summary>
    /// A value of 1 means a win; any other value shows the losing face and message.
    /// </summary>
    int m_bWin = 0;

    public void ClickBtn()
    {
        Main.st_CardGameWindow.SetSelectedCard(this);
    }

    public void Reset()
    {
        m_CardImage.spriteName = "ui_yabawi00";
        this.gameObject.transform.localRotation = Quaternion.identity;
    }

    private void TryEnd()
    {
        if (1 == m_bWin)
        {
            // The win message always uses the fixed amount 1000000, not the window's stake.
            string sMsg = string.Format(ErrorList.GetErrorText(213), 1000000);
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, sMsg);
        }
        else
        {
            string sMsg = string.Format(ErrorList.GetErrorText(214), Main.st_CardGameWindow.m_TryGold);
            Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, sMsg);
        }
    }

    private void ShowEndEvent()
    {
        if (1 == m_bWin)
        {
            m_CardImage.spriteName = "ui_yabawi01";
        }
        else
        {
            m_CardImage.spriteName = "ui_yabawi02";
        }

        Hashtable ht = new Hashtable();

        ht.Add("y", 0f);
        ht.Add("time", 0.15f);
        ht.Add("delay", 0.15f);
        ht.Add("islocal", true);

        ht.Add("onComplete", "TryEnd");
        ht.Add("onCompleteTarget", this.gameObject);

        ht.Add("easetype", iTween.EaseType.easeInOutCirc);

        iTween.RotateTo(m_Root, ht);
    }

    public void ShowCard(int bWin)
    {
        m_bWin = bWin;

        Hashtable ht = new Hashtable();

        // At 90 degrees the card is edge-on, so the sprite swap in ShowEndEvent stays hidden.
        ht.Add("y", 90f);
        ht.Add("time", 0.15f);
        ht.Add("delay", 0.15f);
        ht.Add("islocal", true);

        ht.Add("onComplete", "ShowEndEvent");
        ht.Add("onCompleteTarget", this.gameObject);

        ht.Add("easetype", iTween.EaseType.easeInOutCirc);

        iTween.RotateTo(m_Root, ht);
    }
}
