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
}
