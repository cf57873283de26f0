// Stand-in for NGUI's UIButtonMessage: on a click, sends functionName to target (its own object when none).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// What NGUI calls on a click. A button switched off on the same object takes no clicks.
	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		foreach (UIButton button in GetComponents<UIButton>())
		{
			if (!button.isEnabled) return;
		}
		GameObject go = (target != null) ? target : gameObject;
		// Like NGUI, the clicked object goes along; a receiver without a parameter is called too.
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
