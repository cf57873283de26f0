/*
 * Fills one PvP slot with another player's deck master data and a live character model, and routes
 * clicks on it to the message, card and deck windows. SetData stores the player and character
 * records and then runs UpdateWindow, which reads both, so SetData must run before the slot is
 * drawn. UpdateWindow ends with SetCharImage, which rebuilds the model under the sorting
 * controller. CloseWindow removes that model and stops the controller.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewPVPCharSlot : MonoBehaviour {

    public FriendData m_UserData;
    public CharInvenData m_pCharInvenData;
    public UILabel m_BattleRatingLabel;
    public UILabel m_LevelLabel;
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
    public UILabel m_BattlePointLabel;
    public UISprite m_ArmyTypeIcon;
    public UISprite m_GradeBG;

    public InGUICharSortingController m_InGUICharSortingController;
    public UILabel m_LevelRange;

	/// <summary>
	/// Passed to the message edit window, and added to 306 to pick the text id for the level-range
	/// label.
	/// </summary>
	public ObscuredInt m_iSlotIndex;
	public UILabel      m_MessageLabel;
	public GameObject   m_EditBtnObj;

    void Awake()
    {

    }

	// Update is called once per frame
	void Update (){

	}


	public void ClickMessageEdit()
	{
		Main.st_ChangePvPMessageWindow.OpenWindow((int)m_iSlotIndex);
	}


    void UpdateWindow()
    {

		// The edit button is shown only when the slot belongs to the signed-in user.
		if( m_UserData.ownerID == Main.st_UserData.m_UserInfo.userID )
		{
			m_EditBtnObj.SetActive(true);
		}
		else
		{
			m_EditBtnObj.SetActive(false);
		}
		m_MessageLabel.text = string.Format("{0}",m_UserData.textMessage);
        m_LevelLabel.text = string.Format("{0}", m_UserData.level);
        m_BattleRatingLabel.text = string.Format("BP.{0}", m_UserData.BattleRating);
        m_CharNameLabel.text = string.Format("{0}", m_UserData.deckMasterCharName);
        float fStarOffset = 4.5f;
        Vector3 StarPos = this. m_CharStarController.transform.localPosition;
        // Moves the star row 4.5 units right for each grade above one, then truncates to an int:
        // grade 1 gives 0, grade 2 gives 4, grade 3 gives 9.
        StarPos.x = (int)((int)m_pCharInvenData.u_iGrade * fStarOffset - fStarOffset);
        m_CharStarController.transform.localPosition = StarPos;
        m_CharStarController.SetStar((int)m_pCharInvenData.u_iGrade);
        m_ShowRoot.SetActive(true);
        m_HideRoot.SetActive(false);
		m_UpgradeCntLabel.text = string.Empty;

		// The time since LastCoinPVPStartTime is divided by 300, truncated, then doubled. For
		// example, a difference of 900 gives 3, which is shown as 6.
		int hourCount = (int)((Main.m_CurrentServerTime - m_UserData.LastCoinPVPStartTime) / ( 60.0 * 5.0));
		hourCount *= 2;
		m_LevelRange.text = string.Format("{0} [FF6783]{1}Ruby[-]",ErrorList.GetErrorText(306+(int)m_iSlotIndex),hourCount);


		if( Main.st_PvPWindow.m_FindMyID()  )
		{
			m_ChangeBtn.gameObject.SetActive(false);
		}
		else
		{
			m_ChangeBtn.gameObject.SetActive(true);
		}


		// This runs after the check above, so the change button stays hidden on the user's own
		// slot even when m_FindMyID() returns false.
		if( m_UserData.ownerID == Main.st_UserData.m_UserInfo.userID )
		{
			m_ChangeBtn.gameObject.SetActive(false);
		}

        
        SetCharImage();
    }


	public void ClickChar()
	{
		Main.st_CharCardWindow.OpenWindow( m_pCharInvenData, false, false );
	}

    void ClickBattleBtn()
    {
        
       StageStateTable stateTable = new StageStateTable();
        
       stateTable.stageSubID = 15;

       // The deck window gets a reference back to this slot before it opens.
       Main.st_DeckWindowManager.m_pNewPVPCharSlot = this;
       Main.st_DeckWindowManager.OpenWindow(stateTable, "점령전", StageType.PVP, 0); 
        
    }


    public void SetCharImage()
    {

        // Removes models left by an earlier call, so repeated SetData calls do not stack prefabs
        // under the controller.
        NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);

        string szPath = m_pCharInvenData.m_CHT_Table.CharPrefabPath;
        GameObject obj = null;
        obj = (GameObject)Instantiate(Resources.Load(szPath));

        NGUITools.SetChildLayer(obj.transform, LayerMask.NameToLayer("NGUI"));

        if (obj != null)
        {
            Transform tf = obj.transform;

            // The model is parented with an identity local transform and takes the controller's
            // layer, so it sits at the controller's origin. Init runs afterwards in either branch.
            tf.parent = m_InGUICharSortingController.gameObject.transform;
            tf.localPosition = Vector3.zero;
            tf.localRotation = Quaternion.identity;
            tf.localScale = Vector3.one;
            tf.gameObject.layer = m_InGUICharSortingController.gameObject.layer;

        }
        m_InGUICharSortingController.Init();
    }

	public void CloseWindow(){
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject); 
		m_InGUICharSortingController.Stop();
	}

	public void SetData(FriendData _data , CharInvenData _invendata)
    {
        m_UserData = _data;
		m_pCharInvenData = _invendata;
        UpdateWindow();
    }
}
