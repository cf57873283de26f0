/*
 * Moves and scales a map from touch input, or eases it toward a focus point. LateUpdate is the
 * only driver. While m_isEaseOutOn is set, it slides m_MoveCenter so the focus point lands on
 * m_AreaFocusTarget and skips all touch handling. Otherwise one finger drags m_MoveCenter, and two
 * fingers scale m_ScaleCenter. Start and SetFocusTarget turn easing on. The flags m_isFirstTouch
 * and m_isFirstPinch reset the drag anchor and pinch baseline whenever those gestures stop. Both
 * gestures are ignored while the world map window is visible.
 */
using UnityEngine;

public class MapDragAndScaleManager : MonoBehaviour {

	//----- 200.02.28 Map Scale. 스테이지 배경화면 스케일 조정 시도.
	//화면에 맵 드래그 기능. 핀치 줌 기능.

	public Transform m_ScaleCenter;
	public Transform m_MoveCenter;

	/// <summary>
	/// Start replaces this with the object's x scale. Each pinch frame then adds to it, and it is
	/// kept within 1 to 4.5.
	/// </summary>
	private float m_StartScale = 3f;

	private float m_StartDistance;
	private Vector2 m_StartMovePos;
	private Vector3 m_StartPosition;
	private Vector3 m_StartMoveOffset;
	private bool m_isFirstTouch = true;
	private bool m_isFirstPinch = true;
	/// <summary>
	/// A pinch sets this to 0.01, and frames without a pinch count it down. Dragging runs only once
	/// it drops below zero, so the finger left after a pinch cannot drag at once. The 0.1 start
	/// value also blocks dragging for the first 0.1 seconds.
	/// </summary>
	private float m_OrderDelay = 0.1f;

	public Transform m_trTestFlagPoint;
	public Transform m_AreaFocusTarget;	//화면에 표시할 위치.
	

	public Transform m_ResetPos;
	private Vector3 m_vResetScale;
	public bool m_isReset = true;
	public float m_fTargetScale = 1.0f;


	private bool m_isEaseOutOn = false;

	void Start()
	{
		m_StartScale = gameObject.transform.localScale.x;
		m_trTestFlagPoint = m_trTestFlagPoint;
		m_isEaseOutOn = true;
	}

	public void ResetPos()
	{
	}

	/// <summary>
	/// Clears m_isReset so the ease aims at the given transform's own position instead of an
	/// offset, then starts easing on the next LateUpdate.
	/// </summary>
	public void SetFocusTarget(Transform id)
	{
		m_isReset = false;
		m_trTestFlagPoint = id;
		m_isEaseOutOn = true;
	}


	void LateUpdate()
	{

		if(m_isEaseOutOn)
		{

			Vector3 vTargetPos = m_trTestFlagPoint.position;
			
			if(m_isReset)
			{
				// With m_isReset set, the flag point is treated as an offset from the focus target
				// rather than a world position.
				vTargetPos = m_trTestFlagPoint.position + m_AreaFocusTarget.position; 
			}
			
			vTargetPos.z = m_AreaFocusTarget.position.z;
			
			// Each frame covers 10% of the remaining gap, so the speed depends on frame rate. A
			// gap of 10 becomes 9, then 8.1.
			m_MoveCenter.position = Vector3.Lerp(m_MoveCenter.position , m_MoveCenter.position - vTargetPos + m_AreaFocusTarget.position, 0.1f);
			
			// The distance compared is vTargetPos minus the focus position, with z on the target
			// matched to the focus.
			if((m_MoveCenter.position - (m_MoveCenter.position - vTargetPos + m_AreaFocusTarget.position)).magnitude < 0.001f )
			{
				m_isEaseOutOn = false;
				// Forces the next one-finger touch to take a new drag anchor, since the map has
				// moved under it.
				m_isFirstTouch = true;
			}
			// Touch input waits until the ease finishes.
			return;
		}


		//드래그
		if( Input.touchCount == 1  && m_OrderDelay<0.0f )
		{
			if(Main.st_WorldMapWindow.m_isVisible)
			{
				return;
			}
			print("move----");
			Touch pos0 = Input.GetTouch(0);

			Vector3 vMousePos = Camera.main.ScreenToWorldPoint(pos0.position);

			//첫 클릭시 피벗 위치 계산.. 현재 마우스 위치와 피벗간 위치 계산.
			if(m_isFirstTouch)
			{
				m_isFirstTouch = false;
				// Stores the pivot's offset from the finger so the map does not jump under it.
				// With the pivot at (5,0) and the finger at (2,0), the offset is (3,0); moving the
				// finger to (4,0) puts the pivot at (7,0).
				m_StartMoveOffset = m_MoveCenter.position - vMousePos;
			}

			//계산만큼 피벗 이동.
			m_MoveCenter.position = Vector3.Lerp(m_MoveCenter.position, m_StartMoveOffset + vMousePos, 1);

		}
		else
		{
			m_isFirstTouch = true;
		}

		//스케일
		if (Input.touchCount == 2)
		{
			if(Main.st_WorldMapWindow.m_isVisible)
			{
				return;
			}

			m_OrderDelay = 0.01f;

			print("scale ----");

			Touch pos0 = Input.GetTouch(0);
			Touch pos1 = Input.GetTouch(1);
			
			Vector3 vMousePos0 = Camera.main.ScreenToWorldPoint(pos0.position);
			Vector3 vMousePos1 = Camera.main.ScreenToWorldPoint(pos1.position);
			
			float fDist = (vMousePos0 - vMousePos1).magnitude;
			print (fDist);
			
			if (m_isFirstPinch)
			{
				m_isFirstPinch = false;
				m_StartDistance = fDist;
			}
			
			// Scale changes by the change in world distance between the fingers since the last
			// frame. Fingers 2 apart, then 2.5 apart, add 0.5. Updating m_StartDistance keeps each
			// step incremental.
			m_StartScale = m_StartScale + (fDist - m_StartDistance);
			print(fDist+" "+(fDist - m_StartDistance));
			m_StartDistance = fDist;

			m_StartScale = Mathf.Clamp(m_StartScale,1f,4.5f);

			m_ScaleCenter.localScale = new Vector3(m_StartScale, m_StartScale, 1);
			
		}
		else
		{
			m_OrderDelay -= Time.deltaTime;
			m_isFirstPinch = true;
		}
		
	}

}
