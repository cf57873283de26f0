/*
 * Shows a princess costume preview from a MaterialMixTable row. SetData computes the star count
 * from the row's grade, positions and sets the stars, writes the localized name and replaces the
 * model under the sorting controller. UpdateWindow rebuilds from the stored row. SetTalk and
 * Update run the same delayed, 2-second speech bubble as the other lobby views.
 */
using UnityEngine;

public class LobbyPrincessCostumInfo : MonoBehaviour {
	public UILabel m_NameLabel;
	public CharStarController m_StarController;
	//
	public InGUICharSortingController	m_InGUICharSortingController;
	/// <summary>
	/// Last row passed to SetData; UpdateWindow reuses it.
	/// </summary>
	private MaterialMixTable m_SelectedData = null;
	//
	public GameObject TalkObj;
	public UISprite TalkBalloonSprite;
	public UILabel TalkLabel;
	public float TalkBoxShowLeftTime;
	//
	private float m_TalkDuration;
	public int m_nTalkCount;
	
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
	
	public void SetData(MaterialMixTable MMT)
	{
		if (TalkObj != null)
		{
			TalkObj.SetActive(false);
			TalkBoxShowLeftTime = 0f;
		}
		m_SelectedData = MMT;
		// Stars come from the grade's offset from 80, one star per two grade points, starting at
		// one: grade 80 or 81 gives 1 star, and 85 gives 3.
		int nStarCount = (m_SelectedData.m_Grade - 80) / 2 + 1;
		float	nStarSpace = 8.166667f;
		Vector3	TempPos = m_StarController.transform.localPosition;
		// Shifts the star row by about 8.17 per extra star, cut to whole units: 3 stars give
		// (int)16.33 = 16.
		TempPos.x = (int)(nStarCount*nStarSpace - nStarSpace);
		m_StarController.transform.localPosition = TempPos;
		m_StarController.SetStar(nStarCount);
		m_NameLabel.text = string.Format("{0}", m_SelectedData.m_Name[DataManager.m_SelectedLanguage]);
		
		// The old model is removed before the new prefab is instantiated; Init runs after
		// parenting so the controller sees the new child.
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
						// Parks the delay so the bubble does not return before the next SetTalk.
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
