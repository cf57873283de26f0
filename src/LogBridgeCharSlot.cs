/*
 * Shows one opponent slot of the log-bridge mode. SetData stores the opponent's FriendData and
 * character, and UpdateWindow writes level, battle rating, name and stars. It hides the change
 * button when the slot is dead and spawns either the character model or a tombstone. SetDie must
 * run before SetData for the dead state to show. ClickBattleBtn checks the anti-macro window,
 * elapsed time and remaining attacks, then opens the deck window and, for a living opponent,
 * enters battle.
 */
using UnityEngine;

public class LogBridgeCharSlot : MonoBehaviour {
    public bool bAC;
	//
	public bool	m_isDie;
	//
	public FriendData			m_UserData;
	public CharInvenData			m_pCharInvenData;
	//
	public UILabel m_BattleRatingLabel;
	public UISprite m_CharSprite;
	public UILabel m_CharNameLabel;
	public CharStarController m_CharStarController;
	public GameObject m_ShowRoot;
	public GameObject m_HideRoot;
	public GameObject m_FocusObj;
    public UIButton m_ChangeBtn;
    public GameObject m_UseMarkObj;
	public int m_CharSlotIndex;
	public UILabel m_ChangeBtnLabel;
	public UILabel m_UpgradeCntLabel;
	//
	public UILabel m_BattlePointLabel;
	public UISprite m_ArmyTypeIcon;
	//
	public UISprite m_GradeBG;
	public InGUICharSortingController	m_InGUICharSortingController;
	public int m_SlotIndex;
	public UILabel m_LevelLabel;


    #region UNITY
    void Awake()
	{
	}
	
	void Update()
	{
	}
    #endregion


    public void CloseWindow()
	{
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);
		m_InGUICharSortingController.Stop();
	}

	public void UpdateWindow()
	{
		// Nothing is drawn without user data. m_pCharInvenData is expected to be set alongside it,
		// as SetData does.
		if (m_UserData == null)
		{
			return;
		}
		
		m_LevelLabel.text = string.Format("Lv.{0}", Main.st_CharacterManager.GetLevel(m_pCharInvenData.m_Exp));
		m_BattleRatingLabel.text = string.Format("BP.{0}",	m_UserData.m_BattleRating);
		m_CharNameLabel.text = string.Format("{0}", m_UserData.m_CharName);
		
		float	nStarSpace = 4.5f;
		Vector3	TempPos = m_CharStarController.transform.localPosition;
		// Same star spacing as lobby slots: grade 3 gives x = 9.
		TempPos.x = (int)(m_pCharInvenData.m_nGrade*nStarSpace - nStarSpace);
		m_CharStarController.transform.localPosition = TempPos;
		m_CharStarController.SetStar((int)m_pCharInvenData.m_nGrade);
		
		m_ShowRoot.SetActive(true);
		m_HideRoot.SetActive(false);
		

		// The upgrade count is never shown for this slot.
		m_UpgradeCntLabel.text = string.Empty;
		if(m_isDie)
		{
			m_ChangeBtn.gameObject.SetActive(false);
		}
		else
		{
			m_ChangeBtn.gameObject.SetActive(true);
		}
		
		SetCharImage();
	}
	
	public void ClickChar()
	{
		Main.st_CharCardWindow.OpenWindow(m_pCharInvenData, false, false);
	}
	
	void ClickBattleBtn()
	{
		// A true return from the anti-macro window stops the attack before any other check.
		if (Main.st_AntiMacroWindow.OpenWindow())
		{
			return ;
		}
		
		// More than 3600 seconds of elapsed bridge time stops with message 184; no attacks left
		// stops with message 185.
		if ( Main.st_LogbridgeWindow.m_BridgeElapsedTime > 3600 )
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText( 184 ) );
			return;
		}
		
		if(Main.st_LogbridgeWindow.m_LeftAttackCnt <= 0)
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText( 185 ) );
			return;
		}
		
		// Fixed stage ID 15 with the LogBridge stage type; this slot is stored on the deck window
		// before the window is opened.
		StageStateTable SST = new StageStateTable();
		SST.m_nStageID = 15;
		
		Main.st_DeckWindowManager.m_pLogBridgeCharSlot = this;
		Main.st_DeckWindowManager.OpenWindow(SST, "외나무다리", StageType.LogBridge,  0 );

		// A dead opponent still opens the deck window, but ClickEnterBattle is only called for a
		// living one.
		if(m_isDie)
		{
			return ;
		}
		Main.st_LogbridgeWindow.ClickEnterBattle(m_SlotIndex, m_UserData);
	}
	
	public void SetCharImage()
	{
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);
		string	Path = m_pCharInvenData.m_BasicTable.m_CharPrefab;
		// Dead slots load the chr_tombstone prefab from Resources instead of the character prefab.
		if(m_isDie)
		{
			Path = "chr_tombstone";
		}
		GameObject pTmpObj = null;
		pTmpObj = (GameObject)Instantiate(Resources.Load(Path));
		NGUITools.SetChildLayer(pTmpObj.transform, LayerMask.NameToLayer("NGUI"));
		if (pTmpObj != null)
		{
			Transform pTmpTr = pTmpObj.transform;
			pTmpTr.parent = m_InGUICharSortingController.gameObject.transform;
			pTmpTr.localPosition = Vector3.zero;
			pTmpTr.localRotation = Quaternion.identity;
			pTmpTr.localScale = Vector3.one;
			pTmpTr.gameObject.layer = m_InGUICharSortingController.gameObject.layer;
		}
		
		m_InGUICharSortingController.Init();
	}

	/// <summary>
	/// Any nonzero value marks the slot dead; 0 marks it alive.
	/// </summary>
	public void SetDie(int nDie)
	{
		if(nDie == 0)
		{
			m_isDie = false;
		}
		else
		{
			m_isDie = true;
		}
	}
	
	/// <summary>
	/// Only stores and redraws; the dead flag stays as SetDie last set it.
	/// </summary>
	public void SetData(FriendData UserData, CharInvenData Data)
	{
		m_UserData			= UserData;
		m_pCharInvenData	= Data;
		UpdateWindow();
	}
}
