/*
 * Holds the inspector-set objects, sprite, movement vectors, speed, angle and effect pack for one
 * missile as fields, with no methods defined here.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
	public bool stronghurt = false;
	public GameObject MissileObj;
	public UISprite m_MissileSprite;
	float m_fRemainTime;
	bool m_fIsMove;

	public Transform m_ThisTrans;
	public UISlider m_HPBar;
	public float m_fMoveSpeed;
	Vector3 m_StartPos = new Vector3(0f,0f,0f);
	Vector3 m_ToMovePos = new Vector3(0f,0f,0f);
	Vector3 m_DistanceVec = new Vector3(0f,0f,0f);
	Vector3 m_CurMoveVec = new Vector3(0f,0f,0f);
	Vector3 m_MoveDir = new Vector3(0f,0f,0f);
	public EffectPack m_EffectPack;
	public float m_fAngle;
	public bool m_isFrontDraw = true;
}
