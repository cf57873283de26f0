/*
 * Fills a summon stone list entry from a SummonStoneTable row and passes its button clicks on to
 * the sell window or the summon window.
 */
using UnityEngine;

public class SummonStoneSlot : MonoBehaviour
{
    public UISprite m_SummonStonSprite;
    public UILabel m_SummonStoneCntLabel;

    public SummonStoneTable m_pSUT;

    public UISprite m_GradeBG;
    public UILabel m_NameLabel;
    public UILabel m_ExplainLabel;
    public void SetData(SummonStoneTable pSUT, int cnt = -1)
    {
        m_pSUT = pSUT;

        // Sprite names use the grade plus one, so grade 0 gives "box_1grade" and "item_feather_1".
        m_GradeBG.spriteName = string.Format("box_{0}grade", m_pSUT.m_Grade + 1);
        m_SummonStonSprite.spriteName = string.Format("item_feather_{0}", pSUT.m_Grade + 1);

        // Each optional label is filled only when it is assigned.
        if (m_SummonStoneCntLabel != null)
        {
            // A count of -1, the default, shows the stone count from the table; any other value is
            // shown as given.
            if (cnt == -1)
                m_SummonStoneCntLabel.text = string.Format("{0}", pSUT.m_SummonStoneCnt);
            else
                m_SummonStoneCntLabel.text = $"{cnt}";
        }

        if (m_NameLabel != null)
        {
            // The name and the explanation are picked by the language index from Main.GetLan().
            m_NameLabel.text = string.Format("{0}", m_pSUT.m_szName[Main.GetLan()]);
        }

        if (m_ExplainLabel != null)
        {
            m_ExplainLabel.text = string.Format("{0}", m_pSUT.m_Explain[Main.GetLan()]);
        }
    }

    public void ClickSellBtn()
    {
        Main.st_SellSummonStoneWindow.OpenWindow(m_pSUT);
    }
    public void ClickBtn()
    {
        // The summon window receives the whole slot, so it can read m_pSUT from it.
        Main.st_SummonWindowManager.ClickSummonStone(this);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
