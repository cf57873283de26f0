/*
 * Runs a summon window that checks for 100 jewels and calls InstantSummon(5), and can repeat that
 * about once a second while its auto toggle is checked. InitGUI must run first, because it looks
 * up the panel, content root and toggles by numeric UI id and wires the button callbacks.
 * ClickSummon checks inventory space and jewels before it starts a coroutine for the summon.
 * Update calls ClickSummon again on a timer while the window is visible and the loop flag is set.
 */
using System.Collections;

using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;

public class SpecialSummonWindow : MonoBehaviour
{
	private NGUI_MyPanelManager m_ParentManager;
	public bool m_isVisible = false;
	private GameObject m_ContentRootObj;
	private GameObject m_ContentRootEffect;
	private bool m_guiInit = false;
	public UIToggle m_AutoSummonToggle;
	private bool m_TogleOn = false;
	public UIToggle m_AutoSellToggle;
	public int m_AutoSellOn = -1;
	public bool m_SummonStart = false;
	private float autotime = 1f;
	
	public void InitGUI()
	{
		
		if (this.m_guiInit)
		{
			return;
		}
		this.m_guiInit = true;
		this.m_ParentManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(1800);
		this.m_ContentRootObj = NGUI_IDManager.FindInID<Transform>(1802).gameObject;
		this.m_ContentRootObj.SetActive(false);
		NGUI_IDManager.SetButtonEvent(1801, base.gameObject, "CloseWindow");
		NGUI_IDManager.SetButtonEvent(1803, base.gameObject, "ClickSummon");
		this.m_AutoSummonToggle = NGUI_IDManager.FindInID<UIToggle>(1804);
		this.m_AutoSellToggle = NGUI_IDManager.FindInID<UIToggle>(1805);
		NGUI_IDManager.SetButtonEvent(1804, base.gameObject, "ClickAutoSummonToggle");
		NGUI_IDManager.SetButtonEvent(1805, base.gameObject, "ClickAuto4SellToggle");
		NGUI_IDManager.SetButtonEvent(1806, base.gameObject, "ClickAuto5SellToggle");
		NGUI_IDManager.SetButtonEvent(1807, base.gameObject, "ClickAuto6SellToggle");
	}
	
	
	private void ClickAuto4SellToggle()
	{
		this.m_AutoSellOn = 4;
	}
	
	
	private void ClickAuto5SellToggle()
	{
		this.m_AutoSellOn = 5;
	}
	
	
	private void ClickAuto6SellToggle()
	{
		this.m_AutoSellOn = 6;
	}
	
	
	private void ClickAutoSummonToggle()
	{
		// A click on the auto toggle stops the Update loop, and only the next ClickSummon that
		// passes its checks starts it again.
		this.m_TogleOn = false;
	}
	
	
	public void OpenWindow()
	{
		this.m_AutoSummonToggle.value = false;
		this.m_TogleOn = false;
		this.m_ContentRootObj.SetActive(false);
		this.m_ParentManager.BringIn();
		this.m_isVisible = true;
	}
	
	
	public void CloseWindow()
	{
		this.m_ParentManager.Dismiss();
		this.m_isVisible = false;
	}
	
	
	private IEnumerator co_startsummon()
	{
		
		yield return new WaitForSeconds(0.01f);
		Main.st_SummonManager.InstantSummon(5);
		yield break;
	}
	
	
	private void ClickSummon()
	{
		// While m_SummonStart is set, further clicks, including timed ones from Update, return
		// here without summoning.
		if (this.m_SummonStart)
		{
			return;
		}
		// Capacity is 200 plus bySlotCount. With bySlotCount 30, an inventory of 230 characters
		// counts as full: it shows error 124 and unchecks auto summon, which stops later repeats.
		ObscuredInt u_OCnt = 200 + (int)Main.st_UserData.bySlotCount;
		if (Main.st_CharacterManager.m_CharInven.Count >= u_OCnt)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(124));
			this.m_AutoSummonToggle.value = false;
			return;
		}
		if (!Main.st_UserData.m_JewelController.isEnoughValue(100L))
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(123));
			this.m_AutoSummonToggle.value = false;
			return;
		}
		this.m_SummonStart = true;
		this.m_TogleOn = true;
		// Turning the root off and then on makes it go through disable and enable even if it was
		// already active, so its OnEnable logic runs again for every summon.
		this.m_ContentRootObj.SetActive(false);
		this.m_ContentRootObj.SetActive(true);
		base.StartCoroutine("co_startsummon");
	}
	
	
	private void Update()
	{
		if (this.m_isVisible && this.m_TogleOn)
		{
			// autotime starts at 1 and is reset only when a repeat fires. While the toggle stays
			// checked, a summon goes out each time about one second of frame time has passed.
			this.autotime -= Time.deltaTime;
			if (this.autotime < 0f && this.m_AutoSummonToggle.value)
			{
				this.autotime = 1f;
				this.ClickSummon();
			}
		}
	}
}
