using UnityEngine;

/// <summary>
/// The end of a test tower run: the run's damage, the best total, and the rewards (rune fragments,
/// rubies, enchant stones). OK goes back to the tower window.
/// </summary>
public class TestTowerResultWindow : MonoBehaviour
{
	NGUI_MyPanelManager m_MyPanelManager;
	public bool m_isVisible = false;
	bool m_isInit = false;

	UILabel m_DamageLabel;
	UILabel m_AllDamageLabel;
	UILabel m_MaterialLabel;
	UILabel m_JewelLabel;
	UILabel m_EnchantStoneLabel;

	public void InitGUI()
	{
		if (m_isInit)
			return;
		m_isInit = true;

		m_MyPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(17540);
		NGUI_IDManager.SetButtonEvent(17541, gameObject, "ClickOKBtn");
		m_DamageLabel = NGUI_IDManager.FindInID<UILabel>(17542);
		m_AllDamageLabel = NGUI_IDManager.FindInID<UILabel>(17543);
		m_MaterialLabel = NGUI_IDManager.FindInID<UILabel>(17544);
		m_JewelLabel = NGUI_IDManager.FindInID<UILabel>(17545);
		m_EnchantStoneLabel = NGUI_IDManager.FindInID<UILabel>(17546);
	}

	/// <summary>
	/// materialCnt: rune fragments (material 108) won; jewelCnt: rubies won; enchantStoneCnt:
	/// enchant stones won (endtesttower's [7] [8] [9]).
	/// </summary>
	public void OpenWindow(TestTowerBossData pData, int materialCnt, int jewelCnt, int enchantStoneCnt)
	{
		m_DamageLabel.text = string.Format("{0:N0}", pData.m_damage);
		m_AllDamageLabel.text = string.Format("{0:N0}", pData.m_AllDamage);
		m_MaterialLabel.text = string.Format("{0:N0}", materialCnt);
		m_JewelLabel.text = string.Format("{0:N0}", jewelCnt);
		m_EnchantStoneLabel.text = string.Format("{0:N0}", enchantStoneCnt);

		m_MyPanelManager.BringIn();
		m_isVisible = true;
	}

	void ClickOKBtn()
	{
		CloseWindow();

		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		Main.st_TestTowerWindow.OpenWindow();
	}

	public void CloseWindow()
	{
		m_MyPanelManager.Dismiss();
		m_isVisible = false;
	}
}
