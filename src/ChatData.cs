/// <summary>
/// One chat line: who sent it ("-1" for a line the client adds itself, such as a channel switch),
/// when (unix seconds), and the text. Clan chat records carry a type or the clan index first
/// instead of the sender.
/// </summary>
public class ChatData
{
	public string	m_strUserID;
	public long		Time;
	public string	Message;
	public int		mType;
	public int		iClanIndex;

	public string UserID { get { return m_strUserID; } set { m_strUserID = value; } }
	public string strUserName { get { return m_strUserID; } set { m_strUserID = value; } }
	public long lusTime { get { return Time; } set { Time = value; } }
	public long mUnixTime { get { return Time; } set { Time = value; } }
	public string m_strContent { get { return Message; } set { Message = value; } }
	public string mChatMsg { get { return Message; } set { Message = value; } }
}
