/*
 * Shows a panel of up to ten day-reward slots, each filled from one DayRewardTable row and the day
 * type passed to OpenWindow.
 */
using UnityEngine;

public class DayRawardWindow : MonoBehaviour
{
	public void InitGUI()
	{
		if (this.bTemp)
		{
			return;
		}
		this.bTemp = true;
		this.myPanelManager = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(4100);
		// The slots come from the consecutive IDs 4110 to 4119, which matches the ten-element
		// slots array.
		for (int i = 0; i < 10; i++)
		{
			this.slots[i] = NGUI_IDManager.FindInID<DayRewardSlot>(4110 + i);
		}
		NGUI_IDManager.SetButtonEvent(4101, base.gameObject, "CloseWindow");
	}

	public void OpenWindow(int dayType)
	{
		this.UpdateList(dayType);
		this.myPanelManager.BringIn();
		this.m_isVisible = true;
	}

	public void CloseWindow()
	{
		this.myPanelManager.Dismiss();
		this.m_isVisible = false;
	}

	public void UpdateList(int _dayType)
	{
		// Fills one slot per table row, so more than ten rows would index past slots and throw.
		for (int i = 0; i < Main.st_GameTableManager.m_DRT.Length; i++)
		{
			DayRewardTable pm_DRT = Main.st_GameTableManager.m_DRT[i];
			this.slots[i].SetData(pm_DRT, _dayType);
		}
	}

	private NGUI_MyPanelManager myPanelManager;

	public bool m_isVisible;

	private bool bTemp;

	private DayRewardSlot[] slots = new DayRewardSlot[10];
}
