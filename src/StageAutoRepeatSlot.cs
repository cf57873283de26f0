/*
 * Auto-repeat slot widgets; its button click forwards to the auto window's save action.
 */
using UnityEngine;

public class StageAutoRepeatSlot : MonoBehaviour
{
	public UIToggle m_AutoToggle;

	public UILabel m_Label;

	public UISlider m_AutoRepeatProgress;

	public void ClickBtn()
	{
		Main.st_AutoWindow.ClickSaveBtn();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
