/// <summary>
/// 우편함 리스트
/// </summary>

using UnityEngine;

/// <summary>
/// One mailbox entry as sent by the server.
/// </summary>
public class MailBoxData {
	public string MailBoxSeqNumber;		// 메일 일련번호
	public string SendUserNickName;		// 보낸사람 닉네임	
	public string Title;				// 메일 제목	
	public string SendDate;				// 보낸날짜
	/// <summary>
	/// Read state as an integer code.
	/// </summary>
	public int MailState;				// 열람유무 status
	public int NeedJewel;				// 필요 젬
	public int EnchantInvenSeq;			// 부적강화정보 숫자
	public string ClassName;			// 강화부적 이름
				
	public MailBoxData() {
	}

	/// <summary>
	/// Mail list record: sender nickname (mailID; "Admin" for the game's own mails), date text,
	/// kind ("Mail", "WinPvP", "RaidReward", ...), text, reward index and
	/// count, the index the server keys the mail by, and the value the kind's message shows.
	/// </summary>
	public string MailBoxType;
	public string Text;
	public int CustomIndex;
	public int CustomCnt;
	public int MailUniqueIndex;
	public string sMailBoxValue;

	public string mailID { get { return SendUserNickName; } set { SendUserNickName = value; } }
	public string DateTime { get { return SendDate; } set { SendDate = value; } }
	public string m_Date { get { return SendDate; } set { SendDate = value; } }
	public string m_SenderNIckName { get { return SendUserNickName; } set { SendUserNickName = value; } }
	public string m_SubType { get { return MailBoxType; } set { MailBoxType = value; } }
	public string MailBoxText { get { return Text; } set { Text = value; } }
	public int m_PrizeCnt { get { return CustomCnt; } set { CustomCnt = value; } }
	public int GoldItem { get { return CustomCnt; } set { CustomCnt = value; } }
	public string m_Param { get { return sMailBoxValue; } set { sMailBoxValue = value; } }
}
