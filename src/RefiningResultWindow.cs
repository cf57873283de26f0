/*
 * Shows the result of refining: an optional ruby row plus one row per material whose count is
 * positive. OpenWindow takes a comma-separated count list aligned with
 * Main.st_GameTableManager.m_MIT and writes each count into the shared table entry before
 * rebuilding. The window is shown and hidden by toggling mMainPanel directly. Slots are pooled,
 * and a delayed one-shot scroll reset follows each rebuild.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class RefiningResultWindow : MonoBehaviour
{
	GameObject mMainPanel;
	public bool m_isVisible = false;
	UIPanel mScrollPanel;
	UIScrollView mScrollView;
	UIGrid mGrid;
	GameObject ItemSlot;

	List<MaterialInvenSlot> pList = new List<MaterialInvenSlot>();
	List<MaterialItemTable> resultItemList = new List<MaterialItemTable>();
	float oneTimeUpdateDelay = 1000000000;
	bool isInit = false;
	int m_ResultRuby = 0;

	public void InitGUI()
	{
		if(isInit == true)
			return;
		isInit = true;

		mMainPanel = NGUI_IDManager.FindInID<Transform>((int)ENUM_NGUI_ID.REFINERESULT_WINDOW).gameObject;
		mScrollView = NGUI_IDManager.FindInID<UIScrollView>((int)ENUM_NGUI_ID.REFINERESULT_BG_SCROLLVIEW);
		mScrollPanel = NGUI_IDManager.FindInID<UIPanel>((int)ENUM_NGUI_ID.REFINERESULT_BG_SCROLLVIEW);
		mGrid = NGUI_IDManager.FindInID<UIGrid>((int)ENUM_NGUI_ID.REFINERESULT_SCROLLVIEW_GRID);
		ItemSlot = NGUI_IDManager.FindInID<Transform>((int)ENUM_NGUI_ID.REFINERESULT_MATERIAL_PREFAB).gameObject;
		ItemSlot.SetActive(false);

		NGUI_IDManager.SetButtonEvent((int)ENUM_NGUI_ID.REFINERESULT_CLOSE_BTN, gameObject, "CloseWindow");
	}

	void CreateRefineResultItemList(string data)
	{
		// An empty string leaves the result list empty and the table untouched.
		resultItemList.Clear();

		if(data == string.Empty)
			return;

		// Overwrites m_cMaterialCnt on every table entry, so the list needs one entry per row;
		// int.Parse throws on an empty entry. For example, "0,2,0,1" keeps rows 1 and 3 with
		// counts 2 and 1.
		string[] strTemp = data.Split(',');
		for(int i=0;i<Main.st_GameTableManager.m_MIT.Length;++i)
		{
			MaterialItemTable pItem = Main.st_GameTableManager.m_MIT[i];
			pItem.m_cMaterialCnt = int.Parse(strTemp[i]);
			if(pItem.m_cMaterialCnt > 0)
				resultItemList.Add(pItem);
		}
	}

	public void OpenWindow(string sResultMaterial, int iCount, int Ruby)
	{
		// Any nonzero amount, including a negative one, produces the ruby row.
		m_ResultRuby = Ruby;

		CreateRefineResultItemList(sResultMaterial);

		UpdateResultList();

		mMainPanel.SetActive(true);
		m_isVisible = true;
	}

	public void CloseWindow()
	{
		mMainPanel.SetActive(false);
		m_isVisible = false;
	}

	void ClearList()
	{
		// Hides in-use slots and marks them free for reuse in pool order.
		for(int i=0;i<pList.Count;++i)
		{
			if(pList[i].m_useFlag)
			{
				pList[i].m_useFlag = false;
				pList[i].gameObject.SetActive(false);
			}
		}
	}

	MaterialInvenSlot GetEmptySlot()
	{
		// Reuses the first free slot, or clones the template under the grid and pools it; returns
		// null if the clone lacks MaterialInvenSlot.
		for(int i=0;i<pList.Count;++i)
		{
			if(pList[i].m_useFlag == false)
			{
				pList[i].m_useFlag = true;
				pList[i].gameObject.SetActive(true);

				return pList[i];
			}
		}

		GameObject pItem = NGUITools.AddChild(mGrid.gameObject,ItemSlot) as GameObject;
		
		UIPanel originalPanel;
		originalPanel = pItem.GetComponent<UIPanel>();
		if (originalPanel)
			Destroy(originalPanel);
		
		MaterialInvenSlot pListSlot = pItem.GetComponent<MaterialInvenSlot>();
		if (pListSlot != null)
		{
			pListSlot.m_useFlag = true;
			pListSlot.gameObject.SetActive(true);
			pList.Add(pListSlot);
		}

		return pListSlot;
	}

	// 리스트 리프레시
	public void UpdateResultList()
	{
		ClearList();
		// 결과창은 인벤정보가 필요없음으로. 검사하지 않는다

		// 루비 결과물
		if(m_ResultRuby != 0)
		{

			MaterialInvenSlot pListSlot = GetEmptySlot();
			if (pListSlot != null)
			{
				pListSlot.gameObject.SetActive(true);

				//기본 등급 이미지
				pListSlot.m_GradeBG.spriteName = string.Format("box_{0}grade", 1);

				//아이콘
				pListSlot.m_IconSprite.spriteName = string.Format("ruby");

				//이름																
				pListSlot.m_ItemNameLabel.text =  string.Format("{0}", "Ruby");

				//보유 개수
				pListSlot.m_ItemCntLabel.text = string.Format("{0}", m_ResultRuby);
			}
		}

		// Every material row uses the RefineResult open type of SetData.
		for(int i=0;i<resultItemList.Count;++i)
		{
			MaterialItemTable pItem = resultItemList[i];

			if(pItem == null)
				continue;
			
			MaterialInvenSlot pListSlot = GetEmptySlot();
			if (pListSlot != null)
			{
				pListSlot.gameObject.SetActive(true);
				pListSlot.SetData(pItem, MaterialInvenSlotOpenType.RefineResult);	// 슬롯 데이터 셋팅
			}
		}
		
		// 정렬 
		mGrid.repositionNow = true;
		// Arms the one-shot scroll reset in Update about 0.1 s later.
		oneTimeUpdateDelay = 0.1f;
	}

	void Update()
	{
		// Fires once per rebuild, then parks the countdown at the huge value.
		oneTimeUpdateDelay -= Time.deltaTime;
		if(oneTimeUpdateDelay < 0)
		{
			oneTimeUpdateDelay = 1000000000;
			// 스크롤 위치 초기화
			mScrollPanel.alpha = 0.999f;
			mScrollPanel.alpha = 1.0f;
			if(mScrollView.verticalScrollBar != null)
			{
				mScrollView.verticalScrollBar.scrollValue = 0.01f;
			}
			if(mScrollView.verticalScrollBar != null)
			{
				mScrollView.verticalScrollBar.scrollValue = 0.0f;
			}	
			mScrollView.UpdateScrollbars(true);	// UpdatePosition 를 하기 위한준비
			mScrollView.UpdatePosition();
			if(mScrollView.verticalScrollBar != null)
			{
				mScrollView.verticalScrollBar.scrollValue = 0.0f;
			}	
		}
	}
}
