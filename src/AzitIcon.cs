/*
 * Shows one azit entry on the azit map: its name, level and owner clan, with the owner name in
 * yellow when it matches the player's clan. A balloon tip with a state text shows only on the
 * player's own clan azit while the map's current azit battle is that clan's. SetData must run
 * before anything is drawn, because UpdateWindow reads m_pAZT.
 */
using UnityEngine;

public class AzitIcon : MonoBehaviour {

    public AzitTable m_pAZT; //azit table
    public UISprite m_BuildingSprite; // building sprite
    public UILabel m_NameLabel; // name label
    public UILabel m_OwnerClanNameLabel; // owner clan name label
    public UILabel m_GuildLevelLabel; // level label
    public UIButton m_EnterBtn; //btn
    public UISprite m_AreaBG; //bg sp
    public GameObject m_BallonTipRoot; //ballontip
    public UILabel m_ClanStateLabel;//my clan state text

    void Start()
    {

    }

    void Update()
    {
    }

    public void SetData(AzitTable table)//menu_azit_cell_setdata
    {
        m_pAZT = table;

        UpdateWindow();
    }

    void UpdateWindow() //Refresh
    {

        m_NameLabel.text = string.Format("{0}", m_pAZT.Name);
        m_GuildLevelLabel.text = string.Format("Lv.{0}", m_pAZT.Level);
        m_OwnerClanNameLabel.text = string.Format("{0}", m_pAZT.OwnerClanName);
        // Owner names are compared as plain strings with the player's own clan name.
        if (m_pAZT.OwnerClanName == Main.st_UserData.m_UserInfo.ClanName)
        {
            m_OwnerClanNameLabel.color = new Color32(255, 255, 0, 255);
        }
        else
        {
            m_OwnerClanNameLabel.color = new Color32(255, 255, 255, 255);
        }

        m_BallonTipRoot.SetActive(false);
        // Battle state 0 shows the first text; state 1 shows the second only while this azit's
        // State is -1 and hides the tip otherwise. Any other state keeps the tip visible with
        // whatever text the label held before.
        if (Main.st_AzitMapWindow.m_AzitBattleUniqueIndex == Main.st_UserData.m_MyClanData.UniqueIndex
            && m_pAZT.Index == Main.st_UserData.m_MyClanData.AzitIndex)
        {
            m_BallonTipRoot.SetActive(true);
            if (Main.st_AzitMapWindow.m_AzitBattleState == 0)
            {
                m_ClanStateLabel.text = "등록됨";
            }
            if(Main.st_AzitMapWindow.m_AzitBattleState == 1)
            {
                if (m_pAZT.State == -1)
                {
                    m_ClanStateLabel.text = "전투중";
                }
                else
                {
                    m_BallonTipRoot.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Hands this icon to the map window so it can move its focus here.
    /// </summary>
    void ClickBtn()
    {
        Main.st_AzitMapWindow.SetMapFocus(this);
    }
}
