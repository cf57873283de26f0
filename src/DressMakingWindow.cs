/*
 * Lets the player browse princess dresses in array-index order, make the next one and wear one
 * already made. InitGUI binds every widget and button by ID, so it has to run before any other
 * call. OpenWindow starts on the highest completed dress. The previous and next handlers move
 * WorkingDressArrayIndex, and UpdateWindow then re-reads SelectDressTable and rebuilds the stars,
 * the wear button, the material slots, the make button and the model preview. Wearing runs a
 * server request coroutine, and RES_changeprincesscostum applies the reply and refreshes the
 * window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DressMakingWindow : MonoBehaviour
{
	public GameObject m_MainPanel;

	public bool m_isVisible = false;

	//================================================================================//	

	private InGUICharSortingController CharSortingController = null;
	private UILabel equipNameLabel = null;
	/// <summary>
	/// Skill icons are bound to consecutive IDs from 6742, and icon i shows needs_ability[i] of the
	/// shown table.
	/// </summary>
	private PrincessSkillIconInDressRoom[] m_SkillIcons = new PrincessSkillIconInDressRoom[4];
	/// <summary>
	/// Material slots are bound to IDs 6750 to 6757, and UpdateWindow fills slot i from
	/// need_material_index[i].
	/// </summary>
	private ItemSlot[] m_MakingItemSlots = new ItemSlot[8];
	private UILabel p_DressResourceLabel = null;
	

	private UILabel DressMakingGroldLabel = null;
	private UIButton equipMakingBtn = null;

	/// <summary>
	/// This is the table on screen, set by OpenWindow and by every UpdateWindow; the click handlers
	/// and CalculateMakingCnt read it without a null check.
	/// </summary>
	private MaterialMixTable SelectDressTable = null;

	private GameObject MakingNeedsObj = null;
	private GameObject MakingOKObj = null;
	private UILabel SetDressBtnLabel = null;
	/// <summary>
	/// Array index of the latest completed dress; dresses at or below it count as already made.
	/// </summary>
	private int CompleteDressArrayIndex = 0;
	/// <summary>
	/// Array index being browsed; its starting value is replaced as soon as OpenWindow runs.
	/// </summary>
	private int WorkingDressArrayIndex = 1;
	private UIButton SetDressBtn = null;
	private CharStarController charStar=null;
	private UILabel ReturnLevelLabel = null;

	//================================================================================//

	public void InitGUI()
	{
		m_MainPanel = NGUI_IDManager.FindInID<Transform>(6740).gameObject;
		equipNameLabel = NGUI_IDManager.FindInID<UILabel>(6741);
		for(int i = 0; i < m_SkillIcons.Length; ++i)
		{
			m_SkillIcons[i] = NGUI_IDManager.FindInID<PrincessSkillIconInDressRoom>(6742 + i);
		}

		for(int i = 0; i < m_MakingItemSlots.Length; ++i)
		{
			m_MakingItemSlots[i] = NGUI_IDManager.FindInID<ItemSlot>(6750 + i);
		}

		p_DressResourceLabel = NGUI_IDManager.FindInID<UILabel>(6746);
		equipMakingBtn = NGUI_IDManager.FindInID<UIButton>(6759);
		DressMakingGroldLabel = NGUI_IDManager.FindInID<UILabel>(6769);
		MakingNeedsObj = NGUI_IDManager.FindInID<Transform>(6758).gameObject;
		MakingOKObj = NGUI_IDManager.FindInID<Transform>(6765).gameObject;
		ReturnLevelLabel = NGUI_IDManager.FindInID<UILabel>(6764);
		CharSortingController = NGUI_IDManager.FindInID<InGUICharSortingController>(6760);		

		// Buttons are bound to handler names given as strings, so renaming a handler without
		// changing its string leaves that button unbound.
		NGUI_IDManager.SetButtonEvent(6761, gameObject, "ClickPreDress");
		NGUI_IDManager.SetButtonEvent(6762, gameObject, "ClickNextDress");
		NGUI_IDManager.SetButtonEvent(6759, gameObject, "ClickMakeDress");
		NGUI_IDManager.SetButtonEvent(6763, gameObject, "ClickSetDress");		

		SetDressBtnLabel = NGUI_IDManager.FindInID<UILabel>(6766);
		SetDressBtn = NGUI_IDManager.FindInID<UIButton>(6763);
		charStar = NGUI_IDManager.FindInID<CharStarController>(6768);
	}

	void ClickMakeDress()
	{
		// Gold is checked here against the price, and the equipment window's request coroutine
		// then makes exactly one item.
		if (!Main.st_UserData.m_GoldController.isEnoughValue(SelectDressTable.m_Price))
		{
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(125));
			return;
		}

		StartCoroutine(Main.st_EquipWindow.REQ_MakingItem(SelectDressTable, 1));
	}

	void ClickSetDress()
	{
		// Sends the costume index of the shown table, not its array index.
		StartCoroutine(REQ_changeprincesscostum(SelectDressTable.prin_costum_index));	
	}

	void ShowDress(MaterialMixTable el_table,bool isShowDefaultMat)
	{
		// Removes the previous preview model first, so only the new dress stays under the sorting
		// controller.
		NGUI_IDManager.ClearSubObj(CharSortingController.gameObject);

		// name and return_lv are per-language arrays indexed by the user's language index.
		equipNameLabel.text = string.Format("{0}", el_table.name[Main.st_UserData.m_LanguageIdx]);
		ReturnLevelLabel.text = string.Format("{0}", el_table.return_lv[Main.st_UserData.m_LanguageIdx]);
		

		for (int i = 0; i < m_SkillIcons.Length; ++i)
		{
			// A value of -1 marks an unused skill slot and hides its icon; if the skill lookup
			// fails, the icon is still shown, with whatever data it held before.
			if(el_table.needs_ability[i] == -1)
				m_SkillIcons[i].gameObject.SetActive(false);
			else
			{
				PrincessSkillTable skill_table = Main.st_GameTableManager.Find_PST_Table(el_table.needs_ability[i]);
				if(skill_table != null)
				{
					m_SkillIcons[i].SetData(skill_table);
				}
				m_SkillIcons[i].gameObject.SetActive(true);
			}
		}

		// Only the first buff value is shown, as the MP bonus; the bracketed hex is NGUI colour
		// markup.
		p_DressResourceLabel.text = string.Format("MP [22ff22]+{0}", el_table.abilityBuffList[0].val);

		GameObject equipObj = null;
		equipObj = (GameObject)Instantiate(Resources.Load(el_table.asset_path));

		NGUITools.SetChildLayer(equipObj.transform, LayerMask.NameToLayer("NGUI"));
		if (equipObj != null)
		{
			Transform sceneObj = equipObj.transform;

			// Resets the local transform so the model sits at the controller's origin on its
			// layer.
			sceneObj.parent = CharSortingController.gameObject.transform;
			sceneObj.localPosition = Vector3.zero;
			sceneObj.localRotation = Quaternion.identity;
			sceneObj.localScale = Vector3.one;
			sceneObj.gameObject.layer = CharSortingController.gameObject.layer;
		}	

		// Init runs after the new model is parented. Made dresses then keep their default
		// materials, and unmade ones get the battle manager's hide material.
		CharSortingController.Init();
		if (isShowDefaultMat)
		{
			CharSortingController.ResetMaterial();
		}
		else
		{
			CharSortingController.ChangeMaterial(Main.st_BattleManager.m_HideMaterial);
		}
	}

	void EmptyAllResourceSlot()
	{
		for(int i = 0; i < m_MakingItemSlots.Length; ++i)
		{
			m_MakingItemSlots[i].SetData(null, ItemSlotOpenType.MakingPopUp);
		}
	}

	public int CalculateMakingCnt()
	{

		// Starting cap; it is returned unchanged when none of the material tables is found.
		int maximum_making_cnt = 99999;

		for(int i = 0; i < SelectDressTable.need_material_index.Length; ++i)
		{
			MaterialItemTable material_table = Main.st_GameTableManager.Find_MIT_Table(SelectDressTable.need_material_index[i]);
			if(material_table != null)
			{
				// Integer division of held units by units needed, keeping the minimum over all
				// materials: holdings 7/3 and 10/2 give 2 and 5, so the result is 2.
				int need_mat = material_table.unit / SelectDressTable.need_material_value[i];
				if(maximum_making_cnt > need_mat)
				{
					maximum_making_cnt = need_mat;		
				}
			}
		}

		// For part 4 the count is capped at 1 whenever at least one item can be made.
		if (SelectDressTable.eqip_part == 4 && maximum_making_cnt >= 1)
		{
			return 1;
		}

		return maximum_making_cnt;
	}

	public void OpenWindow()
	{
		// Both indexes stay 0 when no completed dress is found.
		CompleteDressArrayIndex = 0;
		WorkingDressArrayIndex = 0;

		// When a table comes back, its el_array_index becomes both the completed and the browsed
		// index, so the window opens on the latest made dress.
		SelectDressTable = Main.st_GameTableManager.Find_PartMaxMIX_Table(true, 0, ArmyType.Princess, 40);
		if (SelectDressTable != null)
		{
			CompleteDressArrayIndex = SelectDressTable.el_array_index;
			WorkingDressArrayIndex = CompleteDressArrayIndex;
		}
		
		UpdateWindow();

		m_isVisible = true;
		m_MainPanel.SetActive(true);
	}

	void ClickNextDress()
	{
		WorkingDressArrayIndex++;

		// Clamps to the table manager's maximum, and that maximum itself is allowed.
		int max_dress_arrayIndex = Main.st_GameTableManager.Find_MIX_MaxDressArrayIndex();

		if (WorkingDressArrayIndex >= max_dress_arrayIndex)
		{
			WorkingDressArrayIndex = max_dress_arrayIndex;
		}

		UpdateWindow();
	}

	void ClickPreDress()
	{
		WorkingDressArrayIndex--;
		if (WorkingDressArrayIndex < 0)
		{
			WorkingDressArrayIndex = 0;
		}

		UpdateWindow();
	}

	void UpdateWindow()
	{

		// Everything below uses the result without a null check, so this lookup needs a table for
		// every reachable index.
		SelectDressTable = Main.st_GameTableManager.Find_NextOrPreMIX_Table(ArmyType.Princess, 40, WorkingDressArrayIndex);

		
		// Uses integer division: costume index 84 or 85 both give (4 or 5)/2+1 = 3 stars, and x =
		// (int)(3*8.166667 - 8.166667) = 16.
		int start_star = (SelectDressTable.prin_costum_index -80)/2+1;
		float PerStarWide = 8.166667f;		
		Vector3 localpos = charStar.transform.localPosition;		
		localpos.x = (int)((start_star*PerStarWide)-PerStarWide);

		charStar.transform.localPosition = localpos;	
		charStar.SetStar(start_star);

		bool isShowDefaultMat = false;

		// The wear button is disabled when the shown dress matches the costume index stored on the
		// character manager.
		if (SelectDressTable.prin_costum_index == Main.st_CharacterManager.dbPrincessCustume)
		{
			SetDressBtn.isEnabled = false;
			SetDressBtnLabel.text= "착용중";
		}
		else
		{
			SetDressBtn.isEnabled = true;
			SetDressBtnLabel.text = "착용하기";
		}

		// The dress is already made, so the OK panel replaces the materials panel and the preview
		// keeps its default materials.
		if (SelectDressTable.el_array_index <= CompleteDressArrayIndex)
		{
			MakingOKObj.SetActive(true);
			MakingNeedsObj.SetActive(false);

			isShowDefaultMat = true;

			CommonFuctions.ActiveSubBtnState(SetDressBtn);
		}
		else
		{
			// All slots are cleared first, so slots past this table's material count stay empty.
			EmptyAllResourceSlot();			

			for (int i = 0; i < SelectDressTable.need_material_index.Length; i++)
			{
				MaterialItemTable material_item_table = Main.st_GameTableManager.Find_MIT_Table(SelectDressTable.need_material_index[i]);

				if (material_item_table != null)
				{
					m_MakingItemSlots[i].SetData(material_item_table, ItemSlotOpenType.MakingPopUp, SelectDressTable.need_material_value[i]);
				}
			}
		
			DressMakingGroldLabel.text = string.Format("{0:N0}", SelectDressTable.m_Price);

			int CalMakingCnt = CalculateMakingCnt();

			// Making is enabled only for the dress one step past the latest completed one, and
			// only when the materials cover at least one.
			if (WorkingDressArrayIndex == CompleteDressArrayIndex + 1 && CalMakingCnt >= 1)
			{
				equipMakingBtn.isEnabled = true;
				equipMakingBtn.gameObject.SetActive(true);
			}
			else
			{
				// Further ahead the button is hidden. With no materials it is shown disabled.
				// Otherwise its visibility is left as it was and it is only disabled.
				if (WorkingDressArrayIndex > CompleteDressArrayIndex+1)
				{
					equipMakingBtn.gameObject.SetActive(false);					
				}
				else if (CalMakingCnt == 0)
				{
					equipMakingBtn.gameObject.SetActive(true);
				}
				equipMakingBtn.isEnabled = false;				
			}

			CommonFuctions.ActiveSubBtnState(equipMakingBtn);

			MakingOKObj.SetActive(false);
			MakingNeedsObj.SetActive(true);
		}

		// The preview is built last, once isShowDefaultMat has been decided.
		ShowDress(SelectDressTable, isShowDefaultMat);
	}

	public void CloseWindow()
	{
		// Clears the preview and stops the controller before hiding the panel.
		NGUI_IDManager.ClearSubObj(CharSortingController.gameObject);
		CharSortingController.Stop();

		m_isVisible = false;
		m_MainPanel.SetActive(false);
	}

	IEnumerator REQ_changeprincesscostum(int princessdressindex)
	{
		// The server layer holds a single www field, so this polls every 0.1 s until no other
		// request is sending.
		while (Main.st_PHPServerLayer.isSending() == true)
			yield return new WaitForSeconds(0.1f);
		
		WWWForm form = new WWWForm();
		Dictionary<string, string> postDic = new Dictionary<string, string>();
		
		postDic.Add("select", "changeprincesscostum");
		postDic.Add("UserID", Main.st_UserData.m_UserInfo.userID);
		postDic.Add("PrincessCostumIndex", princessdressindex.ToString());

		// The whole dictionary is AES256-encrypted into a single "data" form field.
		form.AddField("data", AES256.GetEncryptString(postDic));
		// Assigns the shared WWW, marks it sent and waits for the download, then hands receiving
		// and parsing to the server layer.
		Main.st_PHPServerLayer.www = new WWW(Main.st_PHPServerLayer.m_ServerURL, form);
		Main.st_PHPServerLayer.SentPacket();
		
		yield return Main.st_PHPServerLayer.www;
		
		Main.st_PHPServerLayer.ReceivePacket();
		
		Main.st_PHPServerLayer.ParseDownloadData();
	}

	public string RES_changeprincesscostum(string op, string data)
	{
		switch (op)
		{
			// "0" shows a message box and "2" does nothing; any other op is ignored.
			case "0":
				{
					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, "");
				}
				break;
			case "2":
				break;
			case "1":
				{
					// Records split on '&' and fields on '`'. Field 1 of every record except the
					// last is parsed, so the last of those wins: "x`83&x`85&" ends with 85. A
					// non-numeric field makes int.Parse throw.
					string[] strResult = data.Split('&');
					string[][] jaggedresult = new string[strResult.Length][];


					for (int i = 0; i < strResult.Length; i++)
					{
						jaggedresult[i] = strResult[i].Split('`');
					}
					for (int i = 0; i < jaggedresult.Length-1; i++)
						Main.st_CharacterManager.dbPrincessCustume = int.Parse(jaggedresult[i][1]);

					// After the stored costume changes, this window and the lobby dress are
					// refreshed, and then the confirmation message is shown.
					UpdateWindow();
					Main.st_LobbyWindowManager.UpdatePrincessDress();

					Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, ErrorList.GetErrorText(180));
				}
				break;
		}

		// Returns op unchanged.
		return op;
	}
}
