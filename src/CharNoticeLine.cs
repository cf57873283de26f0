/*
 * CharNoticeData holds one row of character notice data, and CharNoticeLine shows it as a reusable
 * scroll-view cell. Data arrives either from the scroll view through UpdateData or directly
 * through SetData, and both paths refresh the labels through UpdateWindow. The like button passes
 * this row back to the notice window.
 */
using UnityEngine;

public class CharNoticeData
{
	public int m_seqnoCharopenInfo;
	public string m_strUserNickName;
	public string m_strUserID;
	public int m_iColiseumBattle = 0;
	public long m_userUniqueCode = 0;
	public string m_usercharopenInfoDesc;
	public int m_iFavoriteCount;
	public int m_bFavorite;
}

public class CharNoticeLine : UIReuseScrollViewCell
{
	public bool					m_bLine = false;
	public UILabel RankLabel;
	public UILabel BraveLabel;
	public UILabel NickNameLabel;
	public UILabel HaveLabel;
	public CharNoticeData m_Data = null;

	public override void UpdateData(IReuseCellData cellData)
	{
		// Cell data of any type other than ItemCellData is ignored, and the previous row data is
		// kept.
		ItemCellData celDataTemp = cellData as ItemCellData;
		if( celDataTemp == null )
			return;

		m_Data = celDataTemp.m_CharNoticeData;

		UpdateWindow();
	}

	public void SetData(CharNoticeData ParData)
	{
		m_Data = ParData;
		string strlog= m_Data.m_usercharopenInfoDesc;
		
		UpdateWindow();
	}
	
	public void UpdateWindow()
	{
        // RankLabel shows the user ID, and NickNameLabel shows the description text.
        RankLabel.text = string.Format("{0}", m_Data.m_strUserID);

		BraveLabel.text = string.Format("BR. {0:N0}", m_Data.m_iColiseumBattle);
		
		NickNameLabel.text = string.Format("{0}", m_Data.m_usercharopenInfoDesc);
		
		HaveLabel.text = string.Format("{0:N0}", m_Data.m_iFavoriteCount);
	}
	
	private void ClickLikeBtn()
	{
		// The whole line is passed, so the notice window can read its m_Data.
		Main.st_CharNoticeWindow.ClickRecom(this);
	}
	
}
