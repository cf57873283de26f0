using UnityEngine;

/// <summary>
/// One shop row: its name, price and picture. Choosing it opens the shop's buy popup.
/// </summary>
public class BuyGoldSlot : MonoBehaviour
{
	public ShopTable m_pSHT;

	public UILabel m_NameLabel;
	public UILabel m_PriceLabel;
	public UISprite m_ItemSprite;

	public void SetData(ShopTable pSHT)
	{
		m_pSHT = pSHT;

		if (m_pSHT == null)
			return;

		m_NameLabel.text = string.Format("{0}", m_pSHT.POS_COUNT[Main.st_UserData.m_LanguageIdx]);
		m_PriceLabel.text = string.Format("{0:N0}", m_pSHT.NEED_GOLD);
		m_ItemSprite.spriteName = m_pSHT.BG_IMAGE;
	}

	void ClickBtn()
	{
		Main.st_ShopWindow.ClickSlot(this);
	}
}
