/*
 * Holds one posted deck notice and renders it as a reusable scroll view cell. DeckNoticeData
 * stores the fields, and its extra properties are second names that read and write the same
 * fields. A cell receives data either from the scroll view through UpdateData or directly through
 * SetData, and both paths end in UpdateWindow. UpdateWindow fills the labels and decodes CharInfo
 * into up to four hero portraits ordered by CharSortInfo. The like button passes the whole cell to
 * the notice window.
 */
using System;
using UnityEngine;

public class DeckNoticeData 
{
	public int NoticeID;
	public string UserID;
	public string NickName;
	public int BattleRating;
	public long WriteTime;
	public string Message;
	public int LikeCount;
	public int IsLiked;
	public string CharSortInfo;
	public string CharInfo;

	/// <summary>
	/// Every property below passes straight through to a field: writing mCharID also changes
	/// CurSelectedChar, and mCharImg and Char4Infos share CharInfo.
	/// </summary>
	public int mNoticeID { get { return NoticeID; } set { NoticeID = value; } }
	public string mNoticeMain { get { return Message; } set { Message = value; } }
	public int mRecomValue { get { return LikeCount; } set { LikeCount = value; } }
	public long mWriteTime { get { return WriteTime; } set { WriteTime = value; } }
	public string mWriter { get { return NickName; } set { NickName = value; } }
	public int mRecomFlag { get { return IsLiked; } set { IsLiked = value; } }
	public int mLevelValue { get { return BattleRating; } set { BattleRating = value; } }
	public string mCharID { get { return CharSortInfo; } set { CharSortInfo = value; } }
	public string CurSelectedChar { get { return CharSortInfo; } set { CharSortInfo = value; } }
	public string mCharImg { get { return CharInfo; } set { CharInfo = value; } }
	public string Char4Infos { get { return CharInfo; } set { CharInfo = value; } }
}

public class DeckNoticeLine : UIReuseScrollViewCell
{
	public bool bInit;

	public DeckNoticeData m_pDATA;
	public UILabel m_NickNameLabel;
	public UILabel m_BattleRatingLabel;
	public UILabel m_MessageLabel;
	public UILabel m_LikeCountLabel;

	public InnCharListSlot[] m_CharSlot= new InnCharListSlot[4];

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public override void UpdateData( IReuseCellData cellData )
	{
		// Cell data of any other type is ignored, and the cell keeps its previous content.
		ItemCellData data = cellData as ItemCellData;
		if (data == null)
		{
			return;
		}
		m_pDATA = data.m_pData;
		UpdateWindow();
	}

	public void SetData (DeckNoticeData data)
	{
		m_pDATA		= data;

		UpdateWindow();
	}

	public void UpdateWindow()
	{
		m_NickNameLabel.text	= string.Format( "{0}", m_pDATA.NickName );
		// A rating of 12345 shows as "BR. 12,345" in a culture that uses commas.
		m_BattleRatingLabel.text	= string.Format( "BR. {0:N0}", m_pDATA.BattleRating );
		m_MessageLabel.text	= string.Format( "{0}", m_pDATA.Message );
		m_LikeCountLabel.text		= string.Format( "{0:N0}", m_pDATA.LikeCount );

		// All four slots are cleared first, so a notice with fewer heroes leaves the remaining
		// slots empty.
		for( int i=0; i < 4; i++ ) {
			m_CharSlot[i].SetData( null );
		}
		string[] snameStr = m_pDATA.CharInfo.Split( '|' );
		for( int i=0; i < snameStr.Length; i++ ) {
			// Skips empty or one-character pieces, such as the one left by a trailing '|'.
			if( snameStr[i].Length <= 1 ) continue;
			string[] cinfo = snameStr[i].Split( ',');
			CharInvenData charInvenData =new CharInvenData();
			charInvenData.UniqueIndex	 = int.Parse(cinfo[0]);
			charInvenData.CharID	= int.Parse(cinfo[1]);
			charInvenData.Level = int.Parse(cinfo[2]);
			charInvenData.Grade = int.Parse(cinfo[3]);

			// Once the count passes 4, fields 4 to 11 must all exist; past 12, fields 12 to 16
			// must exist; fields 17, 18 and 19 are read one at a time.
			if( cinfo.Length >4 ) {
				charInvenData.AttackStats[0]= int.Parse( cinfo[4] );
				charInvenData.AttackStats[1]= int.Parse( cinfo[5] );
				charInvenData.AttackStats[2]= int.Parse( cinfo[6] );
				charInvenData.AttackStats[3]= int.Parse( cinfo[7] );
				charInvenData.DefenseStats[0]= int.Parse( cinfo[8] );
				charInvenData.DefenseStats[1]= int.Parse( cinfo[9] );
				charInvenData.DefenseStats[2]= int.Parse( cinfo[10] );
				charInvenData.DefenseStats[3]= int.Parse( cinfo[11] );
			}

			if (cinfo.Length > 12) {
				charInvenData.BonusStats[0]= int.Parse( cinfo[12] );
				charInvenData.BonusStats[1]= int.Parse( cinfo[13] );
				charInvenData.BonusStats[2]= int.Parse( cinfo[14] );
				charInvenData.BonusStats[3]= int.Parse( cinfo[15] );
				charInvenData.BonusStats[4]= int.Parse( cinfo[16] );
			}

			if (cinfo.Length > 17) {
				charInvenData.Awaken = int.Parse (cinfo [17]);
			}

			if (cinfo.Length > 18) {
				charInvenData.Transcend = int.Parse (cinfo [18]);
			}

			if (cinfo.Length > 19) {
				charInvenData.Skin = int.Parse (cinfo [19]);
			}

			charInvenData.CharTable = Main.st_GameTableManager.Find_CHT_Table (charInvenData.CharID);

			// The hero's unique index is looked up in CharSortInfo; a result outside 0 to 3 drops
			// the hero.
			int resultIndex = Main.st_BattleManager.GetSelectCurCharSortIndex(charInvenData.UniqueIndex, m_pDATA.CharSortInfo);
			if( resultIndex >= 0 && resultIndex < 4 ) {
				m_CharSlot[resultIndex].SetData(charInvenData);
				// The DeckRecom open type is set only on slots that received a hero.
				m_CharSlot[resultIndex].SetOpenType (InnCharListSlotOpenType.DeckRecom);
			}
		}
	}

	private void ClickLikeBtn()
	{
		// The whole cell is passed, so the window can read the notice through mData.
		Main.st_DeckNoticeWindow.ClickRecom (this);
	}

	public DeckNoticeData mData { get { return m_pDATA; } set { m_pDATA = value; } }
}
