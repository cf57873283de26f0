/*
 * Shows a pet preview. SetData stores a PetTable row, writes its localized name and replaces the
 * model under the sorting controller, while UpdateWindow re-runs SetData with the stored row to
 * rebuild it. A speech bubble driven by SetTalk and Update appears after a delay and hides 2
 * seconds later. CloseWindow removes the model and stops the sorting controller.
 */
using UnityEngine;

public class LobbyPetCostumInfo : MonoBehaviour {
	public UILabel m_NameLabel;
	public CharStarController m_StarController;
	//
	public InGUICharSortingController	m_InGUICharSortingController;
    /// <summary>
    /// Last row passed to SetData; UpdateWindow reuses it, so SetData must have run first.
    /// </summary>
    private PetTable m_SelectedData = null;
    //
    public GameObject TalkObj;
    public UISprite TalkBalloonSprite;
    public UILabel TalkLabel;
    public float TalkBoxShowLeftTime;
    //
    private float m_TalkDuration;
    public int m_nTalkCount;

    /// <summary>
    /// Bubble text appears after duration seconds and then stays for 2 seconds; m_nTalkCount only
    /// counts calls.
    /// </summary>
    public void SetTalk(string szText, float duration)
    {
        ++m_nTalkCount;
        m_TalkDuration = duration;
        TalkLabel.text = szText;
        TalkBoxShowLeftTime = 2f;
    }
    #region UNITY
    void Start () {
	
	}
	#endregion

	public void CloseWindow()
	{
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);
		m_InGUICharSortingController.Stop();
	}

	public void UpdateWindow()
	{
        SetData(m_SelectedData);
	}

    /// <summary>
    /// Resets the bubble, then swaps the model. Earlier children are cleared before the prefab from
    /// m_PrefabName is instantiated, moved to the NGUI layer and parented with zero offset,
    /// identity rotation and unit scale. Init runs last so the controller picks up the new child.
    /// pt must not be null.
    /// </summary>
    public void SetData(PetTable pt)
    {
        if (TalkObj != null)
        {
            TalkObj.SetActive(false);
            TalkBoxShowLeftTime = 0f;
        }
        m_SelectedData = pt;

		m_NameLabel.text = string.Format("{0}", m_SelectedData.m_Name[DataManager.m_SelectedLanguage]);
		
		NGUI_IDManager.ClearSubObj(m_InGUICharSortingController.gameObject);

		GameObject pTmpObj = null;
		pTmpObj = (GameObject)Instantiate(Resources.Load(m_SelectedData.m_PrefabName));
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
    /// After hiding, m_TalkDuration is parked at 9999999 seconds so the bubble stays hidden until
    /// SetTalk is called again.
    /// </summary>
    void Update()
    {
        if (TalkObj != null)
        {
            m_TalkDuration -= Time.deltaTime;
            if (m_TalkDuration <= 0f)
            {
                if (!TalkObj.activeSelf)
                {
                    TalkObj.SetActive(true);
                }

                if (TalkBoxShowLeftTime >= 0f)
                {
                    TalkBoxShowLeftTime -= Time.deltaTime;
                    if (TalkBoxShowLeftTime <= 0f)
                    {
                        TalkBoxShowLeftTime = 0f;
                        m_TalkDuration = 9999999f;
                        if (TalkObj.activeSelf)
                        {
                            TalkObj.SetActive(false);
                        }
                    }
                }
            }
        }
    }
}
