/*
 * Animates an NGUI panel in and out with iTween, driving its position, scale and alpha through
 * value tweens. BringIn waits m_StartDelay, runs the one-time init and puts the panel at an
 * off-screen or shrunken start with ResetPos. It then starts ValueTo tweens whose onupdate
 * callbacks (MoveAction, ScaleAction, changeAlpha) write the transform and the UIPanel alpha every
 * frame. The alpha tween's completion calls BringEnd, which starts optional looping effects or a
 * Dismiss. Dismiss fades the panel out, reverses the motion back to mMovePos and finishes in
 * Disable, which destroys the iTween components. bCanUpdateAlpha lets a Dismiss run only after a
 * BringIn has started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUI_MyPanelManager : MonoBehaviour {
	
	/// <summary>
	/// When true, init calls BringIn itself, so the panel animates in as soon as Start runs.
	/// </summary>
	public bool m_PlayOnStart = false;
	
	public bool m_isDragActionPanel = false;
	/// <summary>
	/// Holds the clamped alpha that Update last saw change.
	/// </summary>
	private float lastAlpha;
	
	/// <summary>
	/// Current panel alpha. changeAlpha writes it, Update clamps it to [0,1], and init sets it to 0
	/// so the panel is hidden until a bring-in fades it up.
	/// </summary>
	public float alpha = 1f;
	
	private float currentAlpha = 1f;
	/// <summary>
	/// Last alpha Update acted on. It starts at 1 while init sets alpha to 0, so the first Update
	/// after init finds a difference and calls UpdateAlpha.
	/// </summary>
	private float targetAlpha = 1f;
	public bool m_StartParentAlpha = false;
	
	public bool m_AutoStartParentBringIn = false;
	public bool m_AutoStartParentBringInEnd = false;
	
	/// <summary>
	/// Seconds BringInProcess waits before it initializes and starts the bring-in tweens.
	/// </summary>
	public float m_StartDelay = 0f;
	
	// 初始化
	private int initStatus = 2;
	//编辑器指定
	public UIPanel m_UIPanel;
	
	// 每个界面的类型列表
	public enum_Actions m_CurAction;
	/// <summary>
	/// Secondary bounce that BringInActionProcess plays and DismissInAction reverses. It runs only
	/// through BringInAction, not through BringIn.
	/// </summary>
	public enum_InBring_Actions m_InBringAction;
	public float m_BringInActionStartDelay = 0f;
	
	public bool m_Blink;
	
	/// <summary>
	/// Distance in local y that the Up/Down in-bring moves away from m_Destination.y.
	/// </summary>
	public float m_InBring_MoveLength = 2f;
	
	/// <summary>
	/// Duration of one blink cycle in BringEnd; the blink-explode scale loop uses the same duration
	/// so the two stay in step.
	/// </summary>
	public float m_BlinkingTime = 0.25f;
	
	public float m_BlinkingDelayTime = 0.25f;
	
	public bool m_BlickScaleExplo;
	
	/// <summary>
	/// Lowest alpha the blink tween reaches before it loops or ping-pongs back to 1.
	/// </summary>
	public float m_BlinkingMinAlpha = 0.5f;
	
	/// <summary>
	/// Duration of the XYExplo scale-up and fade-out.
	/// </summary>
	public float m_ExploTime = 0.75f;
	
	/// <summary>
	/// Scale factor (times mScale2) that XYExplo and the blink-explode loop grow to.
	/// </summary>
	public float m_ExploSize = 3.0f;
	
	/// <summary>
	/// Exit x for the two CenterSlow actions, set by ResetPos on the side opposite the start
	/// position.
	/// </summary>
	private float offset;
	public float appearSpeed = 10.0f;
	
	
	private float fl_StartY ;
	
	public Camera myUiCamera;
	
	private Transform myTransform;
	
	/// <summary>
	/// Not referenced by any shown method.
	/// </summary>
	private float mFinalAlpha ;
	private float mScale ;
	private Vector3 VT3_v3CuPos;
	
	/// <summary>
	/// Last local position written by MoveAction or MoveActionInBring. Move tweens start from it,
	/// so it must reflect where ResetPos or a previous tween left the panel.
	/// </summary>
	private Vector3 mPos;
	/// <summary>
	/// Off-screen coordinate ResetPos computes. It is where bring-in moves start and where
	/// DismissProcess moves the panel back to.
	/// </summary>
	private float mMovePos;
	private Vector3 mScalePos;
	/// <summary>
	/// Local scale captured at init. The scale callbacks multiply it by the tween factor, so a
	/// factor of 1 restores the authored scale.
	/// </summary>
	private Vector3 mScale2;
	private Vector3 DefPos;
	
	
	private	NGUI_MyPanelManager _PanelManager;
	
	public float m_ApearOffsetX = 0f;
	public float m_ApearOffsetY = 0f;
	
	
	/// <summary>
	/// Set at the top of init so later calls return at once; Update does nothing until it is set.
	/// </summary>
	private bool m_Init;
	
	//爆炸特效
	public bool m_GhostExplotion;
	
	//实际位置
	private Vector3 m_TruePosition;
	/// <summary>
	/// Local position at init, the resting point every bring-in move ends at.
	/// </summary>
	private Vector3 m_Destination;
	
	/// <summary>
	/// When assigned, ScaleAction also moves the panel in world space between this transform's
	/// position and m_TruePosition in proportion to the scale factor.
	/// </summary>
	public Transform m_TransformRoot;
	
	/// <summary>
	/// BringEnd calls Dismiss when this is true, and DismissProcess then waits m_AutoDismissTime
	/// seconds before fading out.
	/// </summary>
	public bool m_AutoDismiss;
	
	public float m_AutoDismissTime = 1.0f;
	
	/// <summary>
	/// Duration of Left/Right bring-in moves and of Left/Right/Top/Bottom dismiss moves. Top/Bottom
	/// bring-in uses a fixed 0.25 s instead.
	/// </summary>
	public float m_LeftRightTopBottomMoveSpeed = 0.25f;
	
	public Transform m_PanelRadioBtnRoot;
		
	/// <summary>
	/// When true, BringEnd starts an endless RotateAdd of m_RotationDir degrees about z every
	/// m_RotationSpeed seconds.
	/// </summary>
	public bool m_Rotation = false;
	
	public float m_RotationSpeed = 2f;
	
	public float m_RotationDir = -360f;
	
	/// <summary>
	/// When true, BringEnd loops the local y between m_Destination.y and m_Destination.y +
	/// m_PingPongMoveRange over m_PingPongMoveTime each way.
	/// </summary>
	public bool m_PingPong = false;
	
	public float m_PingPongMoveRange = 2f;
	
	public float m_PingPongMoveTime = 2f;
	
	/// <summary>
	/// Enables the HeartBeat loop in BringEnd. m_HeartBeatCount beats play back to back, then
	/// m_HeartBeatDelay seconds pass before the next group.
	/// </summary>
	public bool m_HeartBeat = false;
	
	public float m_HeartBeatMaxScale = 1.2f;
	
	public float m_HeartBeatTime = 0.15f;
	
	public int m_HeartBeatCount = 2;
	
	/// <summary>
	/// Beats finished since the last pause. HeartBeat increments it on each shrink-back and resets
	/// it when it adds the pause.
	/// </summary>
	private int mHeartBeatCounter;
	
	public float m_HeartBeatDelay = 1f;
	
	/// <summary>
	/// Enables the Dalang loop, which rotates about z to m_DalangMaxScale degrees and back, in
	/// groups of m_DalangCount separated by m_DalangDelay seconds.
	/// </summary>
	public bool m_Dalang = false;
	
	public float m_DalangMaxScale = -10f;
	
	public float m_DalangTime = 0.05f;
	
	public int m_DalangCount = 3;
	
	private int mDalangCounter;
	
	public float m_DalangDelay = 1f;
	
	/// <summary>
	/// Set true by Disable when a dismiss finishes and reset to false by BringIn.
	/// </summary>
	public bool m_DismissComplete = false;
	
	private void Start()
	{
		init();
		
	}
	
	/// <summary>
	/// Puts the panel at the start pose for m_CurAction. The Alpha and DisableAlpha actions have no
	/// case here and keep their position. For example, with Screen.width 1000 and Left, mMovePos is
	/// m_Destination.x - 1550. MoveAction writes only the x axis and also records mPos, which the
	/// bring-in tween starts from.
	/// </summary>
	void ResetPos(){
		switch (m_CurAction)
		{
		case enum_Actions.Left :
			
			mMovePos = m_Destination.x - Screen.width*1.55f;
			MoveAction(mMovePos);
			
			break;
		case enum_Actions.Right :
			
			mMovePos = m_Destination.x + Screen.width*1.55f;
			MoveAction(mMovePos);
			
			break;
		case enum_Actions.Top :
			// Top starts above the destination (local y grows upward) and Bottom starts below it.
			mMovePos = m_Destination.y + Screen.height*1.55f;
			MoveAction(mMovePos);			
			break;
		case enum_Actions.Bottom :
			mMovePos = m_Destination.y - Screen.height*1.55f;
			MoveAction(mMovePos);			
			break;
		case enum_Actions.X :
		case enum_Actions.Y :
		case enum_Actions.XY :
			// Shrinks to 0.001 of mScale2, so the scale-in tween in BringInProcess starts from
			// almost nothing.
			ScaleAction(0.001f);
			break;
			
		case enum_Actions.XYInverse :
			ScaleAction(1.5f);
			break;
		case enum_Actions.XYExplo :
			ScaleAction(1.0f);
			break;
			
		// Start and exit are both 2.4 screen widths out, on opposite sides. With width 1000 and
		// m_Destination.x 0, the panel enters from -2400 and leaves to +2400 through offset.
		case enum_Actions.LeftToRightCenterSlow :
			
			mMovePos = m_Destination.x - Screen.width*2.4f;
			offset = m_Destination.x + Screen.width*2.4f;
			MoveAction(mMovePos);
			break;
		case enum_Actions.RightToLeftCenterSlow :
			
			mMovePos = m_Destination.x + Screen.width*2.4f;
			offset = m_Destination.x - Screen.width*2.4f;
			MoveAction(mMovePos);
			break;			
		}
		
	}
	
	/// <summary>
	/// Runs only once because of m_Init. The order matters: myTransform and m_Destination must be
	/// set before ResetPos, whose MoveAction and ScaleAction read them. When m_PlayOnStart calls
	/// BringIn, its coroutine calls init again, and that call returns at once because m_Init is
	/// already true.
	/// </summary>
	void init()
	{
		if (m_Init) {
			return;
		}
		m_Init = true;
		
		// World position captured before any tween moves the panel; ScaleAction lerps toward it
		// when m_TransformRoot is set.
		m_TruePosition = gameObject.transform.position;
		m_UIPanel = GetComponent<UIPanel>();
		// Collects every EffectSortOrderController beneath this object, including those on
		// inactive children.
		p_SortOrderControllers = GetComponentsInChildren<EffectSortOrderController>(true);
		alpha = 0;
		if(m_UIPanel)
			m_UIPanel.alpha = 0;
		myTransform = transform;
		DefPos = myTransform.localPosition;
		VT3_v3CuPos = DefPos;
		mScale2 = myTransform.localScale;
		m_Destination = myTransform.localPosition;
		if(myUiCamera == null)
		{
			myUiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		ResetPos();
		UpdateAlpha();
		if(m_PlayOnStart)
		{
			BringIn();
		}
	}
	/// <summary>
	/// Clamps alpha into [0,1] every frame, so a tween that overshoots (1.3, for example) leaves
	/// the field at 1. UpdateAlpha runs only on frames where the clamped value differs from the one
	/// last seen.
	/// </summary>
	void Update () {
		if (!m_Init) { return; }
		if (alpha < 0)
		{
			alpha = 0;
		}
		if (alpha > 1)
		{
			alpha = 1;
		}
		if(targetAlpha != alpha)
		{
			lastAlpha = alpha;
			targetAlpha = alpha;
			UpdateAlpha();
		}
		
	}	
	
	/// <summary>
	/// Two-state loop chained through iTween's onComplete: "0" grows to m_HeartBeatMaxScale and
	/// completes with "1", and "1" returns to unit scale, counts a beat and completes with "0".
	/// With a count of 2: grow, shrink (counter 1), grow, shrink (counter 2), then the next grow
	/// sees 2, resets the counter and waits m_HeartBeatDelay. Any other string starts nothing and
	/// ends the loop.
	/// </summary>
	public void HeartBeat(string dir)
	{
		Hashtable args = new Hashtable();
				
		string str = dir;
		switch (str)
		{
			case "0":
			
				args.Add("scale", new Vector3(m_HeartBeatMaxScale,m_HeartBeatMaxScale,m_HeartBeatMaxScale));
				args.Add("time", m_HeartBeatTime);
				if (mHeartBeatCounter  >=  m_HeartBeatCount)
				{
					mHeartBeatCounter  = 0;
					args.Add("delay", m_HeartBeatDelay);
					
				}
				
				
				args.Add("onComplete", "HeartBeat");
				args.Add("onCompleteParams", "1");
				args.Add("easetype", iTween.EaseType.linear);
				
				iTween.ScaleTo(gameObject, args);
				
				break;
			
			
			case "1":
			args.Add("scale", new Vector3(1,1,1));
			args.Add("time", m_HeartBeatTime);
			args.Add("delay", 0f);
			
			args.Add("onComplete", "HeartBeat");
			args.Add("onCompleteParams", "0");
			args.Add("easetype", iTween.EaseType.linear);
			iTween.ScaleTo(gameObject, args);
			mHeartBeatCounter++;
			break;
				
		}
	}
	
	
	/// <summary>
	/// Same two-state loop as HeartBeat, but it rotates the z angle to m_DalangMaxScale and back to
	/// 0. After m_DalangCount swings it adds m_DalangDelay before the next group.
	/// </summary>
	public void Dalang(string dir)
	{
		Hashtable args = new Hashtable();
				
		string str = dir;
		switch (str)
		{
			case "0":
			
				args.Add("z", m_DalangMaxScale);
				args.Add("time", m_DalangTime);
				if (mDalangCounter  >=  m_DalangCount)
				{
					mDalangCounter  = 0;
					args.Add("delay", m_DalangDelay);
					
				}
				
				
				args.Add("onComplete", "Dalang");
				args.Add("onCompleteParams", "1");
				args.Add("easetype", iTween.EaseType.linear);
				
				iTween.RotateTo(gameObject, args);
				
				break;
			
			
			case "1":
			args.Add("z", 0f);			
			args.Add("time", m_DalangTime);
			args.Add("delay", 0f);			
			args.Add("onComplete", "Dalang");
			args.Add("onCompleteParams", "0");
			args.Add("easetype", iTween.EaseType.linear);
			iTween.RotateTo(gameObject, args);
			mDalangCounter++;
			break;
				
		}
	}
	
	/// <summary>
	/// Called by iTween as the oncomplete of each bring-in's final tween. Each enabled effect
	/// starts on its own, so several can run together until Disable or the next BringIn stops them.
	/// </summary>
	private void BringEnd()
	{
		if(m_AutoDismiss)
		{
			Dismiss();
		}
		
		if(m_Rotation)
		{
			Hashtable args = new Hashtable();
			args.Add("time", m_RotationSpeed);
			args.Add("amount", new Vector3(0f, 0f, m_RotationDir));
			args.Add("easetype", iTween.EaseType.linear);
			args.Add("looptype", "loop");
			
			iTween.RotateAdd(gameObject, args);
		}
		
		if(m_PingPong)
		{
			// Snaps to the resting point first so the ping-pong range is measured from
			// m_Destination, not from wherever a bounce left the panel.
			gameObject.transform.localPosition = m_Destination;
			Hashtable args = new Hashtable();
			args.Add("time", m_PingPongMoveTime);
			args.Add("y", m_Destination.y+m_PingPongMoveRange);
			args.Add("easetype", iTween.EaseType.linear);
			args.Add("looptype", "pingpong");
			args.Add("islocal", true);
			
			iTween.MoveTo(gameObject, args);
		}
		
		if(m_HeartBeat)
		{
			HeartBeat("0");
		}
		
		if(m_Dalang)
		{
			Dalang("0");
		}
		
		//闪烁
		if(m_Blink)
		{
			Hashtable from_to = new Hashtable();
			from_to.Add("from", 1f);
			from_to.Add("to", m_BlinkingMinAlpha);
			from_to.Add("time", m_BlinkingTime);

			from_to.Add("delay", m_BlinkingDelayTime);
			
			from_to.Add("onupdate", "changeAlpha");
			// In explode mode the alpha restarts from 1 each cycle, and a matching scale loop with
			// the same time and delay grows the panel to m_ExploSize. Without it, the alpha eases
			// back and forth between 1 and m_BlinkingMinAlpha.
			if(m_BlickScaleExplo)
			{
				from_to.Add("easetype", iTween.EaseType.easeInCirc);
				from_to.Add("looptype", "loop");
				
			}
			else
			{
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("looptype", "pingpong");
			}
			
			iTween.ValueTo(gameObject, from_to);
			
			if(m_BlickScaleExplo)
			{
				Hashtable args = new Hashtable();
				args.Add("from", 1f);
				args.Add("to", m_ExploSize);
				args.Add("time", m_BlinkingTime);
				args.Add("delay", m_BlinkingDelayTime);
				args.Add("easetype", iTween.EaseType.easeInCirc);
				args.Add("onupdate", "ScaleAction");
				args.Add("looptype", "loop");
				iTween.ValueTo(gameObject, args);
			}
			
			
		}
		
		// These three bring-ins already end faded out or past the far edge, so they dismiss at
		// once. If m_AutoDismiss also called Dismiss, the bCanUpdateAlpha check in DismissProcess
		// lets only the first coroutine to resume go on.
		switch(m_CurAction)
		{
		case enum_Actions.XYExplo:
		case enum_Actions.LeftToRightCenterSlow:
		case enum_Actions.RightToLeftCenterSlow:
			
			Dismiss();
			break;
		}
		
	}
	
	
	
	
	/// <summary>
	/// Waits m_StartDelay, then calls ResetPos again so a repeated bring-in starts from the
	/// off-screen or shrunken pose even after a dismiss moved the panel. Each case pairs a motion
	/// tween with a tween whose oncomplete calls BringEnd. Setting bCanUpdateAlpha here is what
	/// allows a later Dismiss to proceed.
	/// </summary>
	private IEnumerator BringInProcess()
	{
		yield return new WaitForSeconds(m_StartDelay);
		
		init ();
		bCanUpdateAlpha = true;
		ResetPos();
			
		switch(m_CurAction)
		{
		case enum_Actions.DisableAlpha :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", alpha);
				from_to.Add("to", 1f);
				from_to.Add("time", 0.1f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "changeAlpha");
				from_to.Add("oncomplete", "BringEnd");
				from_to.Add("onCompleteTarget", gameObject);
				
				iTween.ValueTo(gameObject, from_to);
			}
			
			break;
		case enum_Actions.Alpha:
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", alpha);
				from_to.Add("to", 1f);
				from_to.Add("time", 1.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "changeAlpha");
				from_to.Add("oncomplete", "BringEnd");
				from_to.Add("onCompleteTarget", gameObject);
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
			
		// x moves from mPos.x, set by ResetPos, to the destination. The alpha fade uses the same
		// duration and carries the BringEnd completion.
		case enum_Actions.Left :
		case enum_Actions.Right :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", mPos.x);
				from_to.Add("to", m_Destination.x);
				from_to.Add("time", m_LeftRightTopBottomMoveSpeed);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "MoveAction");
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", alpha);
				from_to.Add("to", 1f);
				from_to.Add("time", m_LeftRightTopBottomMoveSpeed);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "changeAlpha");
				from_to.Add("oncomplete", "BringEnd");
				from_to.Add("onCompleteTarget", gameObject);
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
		case enum_Actions.Top :
		case enum_Actions.Bottom :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", mPos.y);
				from_to.Add("to", m_Destination.y);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "MoveAction");
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", alpha);
				from_to.Add("to", 1f);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "changeAlpha");
				from_to.Add("oncomplete", "BringEnd");
				from_to.Add("onCompleteTarget", gameObject);
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
		// Scales from 0.01 to 1 while alpha fades in. The easeOutBack alpha can briefly go above
		// 1, which Update clamps in the alpha field.
		case enum_Actions.X :
		case enum_Actions.Y :
		case enum_Actions.XY :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", 0.01f);
				from_to.Add("to", 1f);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "ScaleAction");
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", alpha);
				from_to.Add("to", 1f);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeOutBack);
				from_to.Add("onupdate", "changeAlpha");
				from_to.Add("oncomplete", "BringEnd");
				from_to.Add("onCompleteTarget", gameObject);
				
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
			
		case enum_Actions.XYInverse :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", 1.5f);
				from_to.Add("to", 1f);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeInCirc);
				from_to.Add("onupdate", "ScaleAction");
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", 0f);
				from_to.Add("to", 1f);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.linear);
				from_to.Add("onupdate", "changeAlpha");
				from_to.Add("oncomplete", "BringEnd");
				from_to.Add("onCompleteTarget", gameObject);
				
				
				iTween.ValueTo(gameObject, from_to);
				
			}
			break;
		// A zero-time tween snaps alpha to 1. A second tween fades it to 0 over m_ExploTime,
		// starting 0.1 s later, while the scale grows to m_ExploSize. The scale tween calls
		// BringEnd, which then dismisses.
		case enum_Actions.XYExplo :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", alpha);
				from_to.Add("to", 1f);
				from_to.Add("time", 0f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "changeAlpha");
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", 1f);
				from_to.Add("to", 0f);
				from_to.Add("delay", 0.1f);
				from_to.Add("time", m_ExploTime);
				from_to.Add("onupdate", "changeAlpha");
				
				iTween.ValueTo(gameObject, from_to);
				
				
				from_to = new Hashtable();
				from_to.Add("from", 1f);
				from_to.Add("to", m_ExploSize);
				from_to.Add("time", m_ExploTime);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "ScaleAction");
				from_to.Add("oncomplete", "BringEnd");
				from_to.Add("onCompleteTarget", gameObject);
				
				
				iTween.ValueTo(gameObject, from_to);
				
			}
			break;
			
		// Three moves chained by delays: 0–0.6 s from the start to m_Destination.x - 50, 0.6–2.6 s
		// a slow drift to m_Destination.x + 50, and 2.6–3.2 s out to offset. With destination 0
		// and width 1000 the path is -2400 → -50 → 50 → 2400.
		case enum_Actions.LeftToRightCenterSlow :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", 1f);
				from_to.Add("to", 1f);
				from_to.Add("time", 0f);
				from_to.Add("easetype", iTween.EaseType.easeOutQuart);
				from_to.Add("onupdate", "changeAlpha");
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", mPos.x);
				from_to.Add("to", m_Destination.x-50f);
				from_to.Add("delay", 0f);
				from_to.Add("time", 0.6f);
				from_to.Add("easetype", iTween.EaseType.easeInCirc);
				from_to.Add("onupdate", "MoveAction");
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", m_Destination.x-50f);
				from_to.Add("to", m_Destination.x+50f);
				from_to.Add("delay", 0.6f);
				from_to.Add("time", 2f);
				from_to.Add("easetype", iTween.EaseType.linear);
				from_to.Add("onupdate", "MoveAction");				
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", m_Destination.x+50f);
				from_to.Add("to", offset);
				from_to.Add("delay", 2.6f);
				from_to.Add("time", 0.6f);
				from_to.Add("easetype", iTween.EaseType.easeOutCirc);
				from_to.Add("onupdate", "MoveAction");
				from_to.Add("oncomplete", "BringEnd");
				from_to.Add("onCompleteTarget", gameObject);
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
			
		// Mirror of LeftToRightCenterSlow: enters to m_Destination.x + 50, drifts to
		// m_Destination.x - 50, then exits to offset on the left.
		case enum_Actions.RightToLeftCenterSlow :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", 1f);
				from_to.Add("to", 1f);
				from_to.Add("time", 0f);
				from_to.Add("easetype", iTween.EaseType.easeOutQuart);
				from_to.Add("onupdate", "changeAlpha");
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", mPos.x);
				from_to.Add("to", m_Destination.x+50f);
				from_to.Add("delay", 0f);
				from_to.Add("time", 0.6f);
				from_to.Add("easetype", iTween.EaseType.easeInCirc);
				from_to.Add("onupdate", "MoveAction");
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", m_Destination.x+50f);
				from_to.Add("to", m_Destination.x-50f);
				from_to.Add("delay", 0.6f);
				from_to.Add("time", 2f);
				from_to.Add("easetype", iTween.EaseType.linear);
				from_to.Add("onupdate", "MoveAction");				
				
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", m_Destination.x-50f);
				from_to.Add("to", offset);
				from_to.Add("delay", 2.6f);
				from_to.Add("time", 0.6f);
				from_to.Add("easetype", iTween.EaseType.easeOutCirc);
				from_to.Add("onupdate", "MoveAction");
				from_to.Add("oncomplete", "BringEnd");
				from_to.Add("onCompleteTarget", gameObject);
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
			
		}
	}
	/// <summary>
	/// Waits m_BringInActionStartDelay, then runs the secondary bounce. Up rises with elastic
	/// easing from a fixed local y of -79 to m_Destination.y + m_InBring_MoveLength. Down sinks
	/// from m_Destination.y by m_InBring_MoveLength. Both grow the scale to 1.2 times mScale2.
	/// </summary>
	private IEnumerator BringInActionProcess ()
	{
		yield return new WaitForSeconds(m_BringInActionStartDelay);
		
		switch(m_InBringAction)
		{
		case enum_InBring_Actions.None:
			break;
		case enum_InBring_Actions.Up:
			{
				
				Hashtable from_to = new Hashtable();
				from_to.Add("from", -79f);
				from_to.Add("to", m_Destination.y+m_InBring_MoveLength);
				from_to.Add("time", 0.5f);
				from_to.Add("easetype", iTween.EaseType.easeOutElastic);
				from_to.Add("onupdate", "MoveActionInBring");
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", 1f);
				from_to.Add("to", 1.2f);
				from_to.Add("time", 0.5f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "ScaleActionInBring");				
				
				iTween.ValueTo(gameObject, from_to);
				
				
			}
			break;
			
		case enum_InBring_Actions.Down:
			{			
				Hashtable from_to = new Hashtable();
				from_to.Add("from", m_Destination.y);
				from_to.Add("to", m_Destination.y-m_InBring_MoveLength);
				from_to.Add("time", 0.5f);
				from_to.Add("easetype", iTween.EaseType.easeOutElastic);
				from_to.Add("onupdate", "MoveActionInBring");
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", 1f);
				from_to.Add("to", 1.2f);
				from_to.Add("time", 0.5f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "ScaleActionInBring");				
				
				iTween.ValueTo(gameObject, from_to);
				
				
			}
			break;
		}
	}
	
	public void BringInAction()
	{
		StartCoroutine(BringInActionProcess());
	}
	
	/// <summary>
	/// iTween.Stop halts every running tween on this object, such as loops from BringEnd or a
	/// dismiss fade, so they do not fight the new bring-in. The object is activated first because
	/// Unity cannot start a coroutine on an inactive GameObject.
	/// </summary>
	public void BringIn()
	{
	
		iTween.Stop(gameObject);
		if(!this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
		}
		m_DismissComplete = false;
		
		StartCoroutine(BringInProcess());		
	}
	
	
	/// <summary>
	/// oncomplete target of every dismiss fade. Destroying the iTween components stops every tween
	/// still running here, including BringEnd's loops. It leaves the GameObject active.
	/// </summary>
	public void Disable()
	{
		iTween[] tween = GetComponents<iTween>();
		for(int i=0,icount=tween.Length;i<icount;i++)
		{
			Destroy(tween[i]);
		}
		m_DismissComplete = true;
	}
	
	/// <summary>
	/// Reverses the in-bring bounce over 0.25 s, back to m_Destination.y and 1.0 times mScale2.
	/// </summary>
	public void DismissInAction()
	{
		switch (m_InBringAction)
		{
		case enum_InBring_Actions.None:
			break;
		case enum_InBring_Actions.Up:
			{
				
				Hashtable from_to = new Hashtable();
				from_to.Add("from", m_Destination.y+m_InBring_MoveLength);
				from_to.Add("to", m_Destination.y);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "MoveActionInBring");
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", 1.2f);
				from_to.Add("to", 1f);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "ScaleActionInBring");				
				
				iTween.ValueTo(gameObject, from_to);
				
				
			}
			break;
			
		case enum_InBring_Actions.Down:
			{			
				Hashtable from_to = new Hashtable();
				from_to.Add("from", m_Destination.y-m_InBring_MoveLength);
				from_to.Add("to", m_Destination.y);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "MoveActionInBring");
				iTween.ValueTo(gameObject, from_to);
				
				from_to = new Hashtable();
				from_to.Add("from", 1.2f);
				from_to.Add("to", 1f);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "ScaleActionInBring");				
				
				iTween.ValueTo(gameObject, from_to);
				
				
			}
			break;
		}
	}
	
	/// <summary>
	/// Skipped when the object is inactive, since StartCoroutine cannot run there.
	/// </summary>
	public void Dismiss()
	{
		if (this.gameObject.activeSelf)
		{
			
			StartCoroutine(DismissProcess());
		}
	}
	
	/// <summary>
	/// Waits until the end of the frame and the next fixed update before acting. init makes this
	/// safe even if no bring-in has run, although the bCanUpdateAlpha check then stops it. Clearing
	/// bCanUpdateAlpha makes a second Dismiss without a new BringIn exit early.
	/// </summary>
	private IEnumerator DismissProcess()
	{
		yield return new WaitForEndOfFrame();
	
		yield return new WaitForFixedUpdate();
		
	
		init ();		
	
		if(m_AutoDismiss)
		{
			yield return new WaitForSeconds(m_AutoDismissTime);
		}
			
		if(!bCanUpdateAlpha)
		{
			yield break;
		}
		bCanUpdateAlpha = false;
		switch(m_CurAction)
		{
		// Each fade ends in Disable: DisableAlpha at once, Alpha over 1.25 s, and every other
		// action over 0.25 s.
		case enum_Actions.DisableAlpha :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", alpha);
				from_to.Add("to", 0f);
				from_to.Add("delay", 0f);
				from_to.Add("time", 0f);
				from_to.Add("oncomplete", "Disable");
				from_to.Add("onCompleteTarget", gameObject);
				from_to.Add("onupdate", "changeAlpha");
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
		case enum_Actions.Alpha :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", alpha);
				from_to.Add("to", 0f);
				from_to.Add("time", 1.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "changeAlpha");
				from_to.Add("oncomplete", "Disable");
				from_to.Add("onCompleteTarget", gameObject);
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
		default :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", alpha);
				from_to.Add("to", 0f);
				from_to.Add("delay", 0f);
				from_to.Add("time", 0.25f);
				from_to.Add("oncomplete", "Disable");
				from_to.Add("onCompleteTarget", gameObject);
				from_to.Add("onupdate", "changeAlpha");
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
		}
		
		// Motion that runs alongside the fade. If m_LeftRightTopBottomMoveSpeed is longer than
		// 0.25 s, the fade's Disable destroys this tween before it reaches mMovePos. Alpha,
		// DisableAlpha, XYExplo and the CenterSlow actions do not move here.
		switch(m_CurAction)
		{
		case enum_Actions.Alpha :
			
			break;
		case enum_Actions.Left :
		case enum_Actions.Right :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", mPos.x);
				from_to.Add("to", mMovePos);
				from_to.Add("time", m_LeftRightTopBottomMoveSpeed);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "MoveAction");
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
		case enum_Actions.Top :
		case enum_Actions.Bottom :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", mPos.y);
				from_to.Add("to", mMovePos);
				from_to.Add("time", m_LeftRightTopBottomMoveSpeed);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "MoveAction");
				
				iTween.ValueTo(gameObject, from_to);
			}
			break;
		case enum_Actions.X :
		case enum_Actions.Y :
		case enum_Actions.XY :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", 1f);
				from_to.Add("to", 0.001f);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "ScaleAction");
				
				iTween.ValueTo(gameObject, from_to);
				
			}
			break;
			
		case enum_Actions.XYInverse :
			{
				Hashtable from_to = new Hashtable();
				from_to.Add("from", 1f);
				from_to.Add("to", 0.001f);
				from_to.Add("time", 0.25f);
				from_to.Add("easetype", iTween.EaseType.easeInOutQuart);
				from_to.Add("onupdate", "ScaleAction");
				
				iTween.ValueTo(gameObject, from_to);
				
			}
			break;
		case enum_Actions.XYExplo :
			{
				
			}
			break;
			
		}
	}
	
	
	
	
	/// <summary>
	/// onupdate callback for move tweens. It writes only the axis that belongs to m_CurAction and
	/// keeps the others. Every call also refreshes mPos, which later tweens start from.
	/// </summary>
	private void MoveAction(float f)
	{
		Vector3 voble = myTransform.localPosition;
		switch (m_CurAction)
		{
		case enum_Actions.Left :
		case enum_Actions.Right :
		case enum_Actions.LeftToRightCenterSlow :
		case enum_Actions.RightToLeftCenterSlow :
			
			voble.x = f;
			break;
		case enum_Actions.Top :
		case enum_Actions.Bottom :
			voble.y = f;
			break;
		}
		myTransform.localPosition = voble;
		mPos = myTransform.localPosition;
	}
	
	/// <summary>
	/// onupdate callback for the in-bring bounce. It writes only y, and only for Up and Down.
	/// </summary>
	private void MoveActionInBring(float f)
	{
		Vector3 voble = myTransform.localPosition;
		
		
		switch (m_InBringAction)
		{
		case enum_InBring_Actions.Up:
		case enum_InBring_Actions.Down:
			voble.y = f;
			break;
		}
		myTransform.localPosition = voble;
		mPos = myTransform.localPosition;
	}
	
	/// <summary>
	/// Scales x and y relative to mScale2 and leaves z as it is.
	/// </summary>
	private void ScaleActionInBring(float f)
	{
		Vector3 voble = myTransform.localScale;
		
		switch(m_InBringAction)
		{
		case enum_InBring_Actions.Up:
		case enum_InBring_Actions.Down:
			voble.x = f*mScale2.x;
			voble.y = f*mScale2.y;
			break;
		}
		
		myTransform.localScale = voble;
	}
	
	private Vector3 mScaleTruePos;
	/// <summary>
	/// Scale factor f is relative to mScale2. X and Y change one axis, the XY variants change both,
	/// and m_BlickScaleExplo forces both axes whatever the action. With m_TransformRoot set, the
	/// world position is lerped from the root's position (f≈0) to m_TruePosition (f=1).
	/// Vector3.Lerp clamps f, so values such as 1.5 or 3 land exactly on m_TruePosition, and any f
	/// above 0.999 snaps there.
	/// </summary>
	private void ScaleAction(float f)
	{
		
		Vector3 voble = myTransform.localScale;
		Vector3 pos = myTransform.localPosition;
		switch (m_CurAction)
		{
		case enum_Actions.X :
			
			voble.x = f*mScale2.x;
			break;
		case enum_Actions.Y :
			voble.y = f*mScale2.y;
			break;
		case enum_Actions.XY :
		case enum_Actions.XYInverse :
		case enum_Actions.XYExplo :
			
			voble.x = f*mScale2.x;
			voble.y = f*mScale2.y;
			break;
		}
		if(m_BlickScaleExplo)
		{
			voble.x = f*mScale2.x;
			voble.y = f*mScale2.y;
		}
		
		myTransform.localScale = voble;
		if(m_TransformRoot)
		{
			mScaleTruePos = Vector3.Lerp(m_TransformRoot.position,m_TruePosition,f);
			if(f>0.999)
			{
				mScaleTruePos = m_TruePosition;
			}
			myTransform.position = mScaleTruePos;
		}
	}
	
	/// <summary>
	/// Sets unit scale rather than mScale2 and logs a message.
	/// </summary>
	private void ScaleEnd()
	{
		myTransform.localScale = Vector3.one;
		print ("ScaleEnd 2");
		
	}
	
	/// <summary>
	/// onupdate callback for alpha tweens. It writes the UIPanel directly, so the panel changes in
	/// the same frame without waiting for Update.
	/// </summary>
	private void changeAlpha(float f)
	{
		alpha = f;
		if(m_UIPanel)
			m_UIPanel.alpha = f;
	}
	
	EffectSortOrderController[] p_SortOrderControllers;
	
	public void UpdateAlphaList()
	{
	}
	
	/// <summary>
	/// Set by BringInProcess and cleared by DismissProcess, which exits when it is false.
	/// </summary>
	public bool bCanUpdateAlpha;
	public void UpdateAlpha()
	{
	}
}
