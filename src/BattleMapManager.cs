/*
 * Holds the moving camera transform and shakes it on demand with a LeanTween vertical tween, then
 * snaps its local y back to 0 when the tween ends. The shake is skipped entirely when the
 * BattleEffect option is off, and InitGUI runs its body at most once.
 */
using UnityEngine;

public class BattleMapManager : MonoBehaviour
{
	UISprite m_BackSprite;

	bool m_IsInit = false;
	
	public Transform m_BattleMovingCamera;
	public Camera m_BattleCamera;
	
	// Use this for initialization
	public void InitGUI()
	{
		if( m_IsInit )
			return;
		
		m_IsInit = true;

	}

	// 흔들림 방정식
	void HitMoveEndEvent()
	{
		Vector3 PPos = m_BattleMovingCamera.gameObject.transform.localPosition;
		// Only y is reset, so the x set each frame from the front line is kept.
		PPos.y = 0f;

		m_BattleMovingCamera.gameObject.transform.localPosition = PPos;
	}
	
	public void ShockCamera( float fShockForce )
	{
		if( Main.st_OptionWindow.GetOptionOnOffState( OptionTypeIndex.BattleEffect ) == false )
			return;

		// Tweens local y to fShockForce over 0.25 seconds with an elastic ease, repeated once, and
		// HitMoveEndEvent then restores y.
		LeanTween.moveLocalY( m_BattleMovingCamera.gameObject, (fShockForce), 0.25f ).setEase(LeanTweenType.easeInElastic).setLoopClamp().setRepeat(1)
			.setOnComplete(HitMoveEndEvent);
	}

	void Start()
	{
	}

	void Update()
	{

	}
}
