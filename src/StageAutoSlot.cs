/*
 * Auto slot widgets; its button click calls the auto window's save action.
 */
using UnityEngine;

public class StageAutoSlot : MonoBehaviour
{
	public UIToggle m_AutoToggle;

	public UILabel m_Label;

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
