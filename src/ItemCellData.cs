using UnityEngine;

/// <summary>
/// The data one row of a reuse grid shows, for the row kinds the windows use: a chat line, a deck
/// notice, a hero (with how its card opens) or a hero notice; and the row prefab it was made for.
/// </summary>
public class ItemCellData : IReuseCellData
{
	public GameObject				m_goCellPrefab;
	public ChatData					m_UserData;
	public DeckNoticeData			m_pData;
	public CharInvenData			m_charInvenData;
	public InnCharListSlotOpenType	openType;
	public CharNoticeData			m_CharNoticeData;

	public ChatData m_Data { get { return m_UserData; } set { m_UserData = value; } }
	public ChatData BField { get { return m_UserData; } set { m_UserData = value; } }
	public ChatData aObj { get { return m_UserData; } set { m_UserData = value; } }
	public CharInvenData m_ItemCharData { get { return m_charInvenData; } set { m_charInvenData = value; } }
	public CharInvenData CharCard { get { return m_charInvenData; } set { m_charInvenData = value; } }
	public InnCharListSlotOpenType m_OpenType { get { return openType; } set { openType = value; } }
	public InnCharListSlotOpenType m_charSlotOpenType { get { return openType; } set { openType = value; } }
}
