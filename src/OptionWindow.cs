/*
 * Manages the options window, the saved option toggles, the stage auto toggles and which tutorials
 * have been shown. InitGUI binds the panel, buttons and twelve OptionLine rows and sets their
 * defaults. Start then overwrites them from the "Option", "AutoToggle" and "Tutorial" files. Since
 * LoadOptionFile skips unbound rows, saved options only apply if InitGUI ran first. Each set is
 * stored as a comma-separated 0/1 list in index order: options on CloseWindow, and tutorials each
 * time a tutorial talk is shown.
 */
using GooglePlayGames;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class OptionWindow : MonoBehaviour
{
	private bool isInitialized;
	public UIPanel m_MainPanel;
	public bool m_isVisible;
	public UILabel m_RecommndCodeLabel;
	public UILabel m_UDIDCodeLabel;
	/// <summary>
	/// Indexed by TutorialType, with 30 slots.
	/// </summary>
	private bool[] tutorialCleared = new bool[30];
	/// <summary>
	/// Indexed by OptionTypeIndex; row i is found at the base id plus i.
	/// </summary>
	private OptionLine[] optionLines = new OptionLine[12];

	public void InitGUI()
	{
		if (this.isInitialized)
		{
			return;
		}
		this.isInitialized = true;
		this.m_MainPanel = NGUI_IDManager.FindInID<UIPanel>(0x14B4);
		NGUI_IDManager.SetButtonEvent(0x14B5, base.gameObject, "CloseWindow");
		NGUI_IDManager.SetButtonEvent(0x14B6, base.gameObject, "googleloginout");
		for (int i = 0; i < this.optionLines.Length; i++)
		{
			this.optionLines[i] = NGUI_IDManager.FindInID<OptionLine>(0x14BE + i);
			// A row's type is its position, so the id order has to follow the OptionTypeIndex
			// order.
			this.optionLines[i].m_OptionTypeIndex = (OptionTypeIndex)i;
		}
		// Defaults: every row is on except rows 8 and 10.
		this.optionLines[0].SetIntValue(1);
		this.optionLines[1].SetIntValue(1);
		this.optionLines[2].SetIntValue(1);
		this.optionLines[3].SetIntValue(1);
		this.optionLines[4].SetIntValue(1);
		this.optionLines[5].SetIntValue(1);
		this.optionLines[6].SetIntValue(1);
		this.optionLines[7].SetIntValue(1);
		this.optionLines[8].SetIntValue(0);
		this.optionLines[9].SetIntValue(1);
		this.optionLines[10].SetIntValue(0);
		this.optionLines[11].SetIntValue(1);
		NGUI_IDManager.SetButtonEvent(0x14CC, base.gameObject, "ClickQA");
		NGUI_IDManager.SetButtonEvent(0x14CD, base.gameObject, "ClickReview");
		NGUI_IDManager.SetButtonEvent(0x14CA, base.gameObject, "ClickLanvoTixGames");
		this.m_RecommndCodeLabel = NGUI_IDManager.FindInID<UILabel>(0x14CB);
		this.m_UDIDCodeLabel = NGUI_IDManager.FindInID<UILabel>(0x14CE);
	}

	public void ShowTutorialTalk(TutorialType type, bool force = false)
	{
		// Shows once per type unless forced. The talk is stage table 10002 + type, so type 3 reads
		// 10005, and the cleared flag is written to file at once so it survives a restart.
		if (!this.tutorialCleared[(int)type] || force)
		{
			StageStateTable stageStateTable = Main.st_GameTableManager.Find_SST_Table(10002 + (int)type);
			Main.st_TalkWindowManager.OpenWindow(TalkType.TutorialTalk, stageStateTable.StageStartDialog[Main.st_UserData.m_LanguageIdx]);
			this.tutorialCleared[(int)type] = true;
			Main.st_FileIO.writeStringToFile(this.GetTutorialString(), "Tutorial");
		}
	}

	private void ClickQA()
	{
		Application.OpenURL("http://cafe.naver.com/herocollection.cafe");
	}

	private void ClickReview()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.lanvotix.herocollection");
	}

	private void ClickLanvoTixGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=LanvoTix");
	}

	private void Start()
	{
		this.LoadOptionFile();
		this.LoadAuttoToggleFile();
		this.LoadTutorialClearFile();
		// Immersive mode only turns on when that option loaded as enabled.
		if (this.GetOptionOnOffState(OptionTypeIndex.HideHomeBtn))
		{
			Main.st_ImmersiveModeEnabler.ModeOn();
		}
		if (this.GetOptionOnOffState(OptionTypeIndex.LowCPU))
		{
			// A sleepTimeout of -1 keeps the screen awake, and a vSyncCount of 0 lets the 30 fps
			// target take effect.
			Screen.sleepTimeout = -1;
			Application.targetFrameRate = 30;
			QualitySettings.vSyncCount = 0;
			return;
		}
		Screen.sleepTimeout = -1;
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;
	}

	public bool GetOptionOnOffState(OptionTypeIndex index)
	{
		bool result = false;
		// Rows not yet bound read as off.
		if (this.optionLines[(int)index] != null)
		{
			result = this.optionLines[(int)index].m_isEnable;
		}
		return result;
	}

	public void LoadAuttoToggleFile()
	{
		// A null means no saved file, so the current toggle values stay.
		string text = Main.st_FileIO.readStringFromFile("AutoToggle");
		if (text == null)
		{
			return;
		}
		string[] array = text.Split(new char[]
		{
			','
		});
		for (int i = 0; i < array.Length; i++)
		{
			// Any value other than 1 turns the toggle off; the file must not hold more entries
			// than there are toggles.
			if (int.Parse(array[i]) == 1)
			{
				Main.st_StageWindowManager.m_AutoToggles[i].value = true;
			}
			else
			{
				Main.st_StageWindowManager.m_AutoToggles[i].value = false;
			}
		}
	}

	public string GetAutoToggleString()
	{
		// Builds a string such as "1,0,1", with no trailing comma, in the format
		// LoadAuttoToggleFile reads.
		string text = string.Empty;
		for (int i = 0; i < Main.st_StageWindowManager.m_AutoToggles.Length; i++)
		{
			if (Main.st_StageWindowManager.m_AutoToggles[i].value)
			{
				text += "1";
			}
			else
			{
				text += "0";
			}
			if (i != Main.st_StageWindowManager.m_AutoToggles.Length - 1)
			{
				text += ",";
			}
		}
		return text;
	}

	public void LoadOptionFile()
	{
		string text = Main.st_FileIO.readStringFromFile("Option");
		if (text == null)
		{
			return;
		}
		string[] array = text.Split(new char[]
		{
			','
		});
		for (int i = 0; i < array.Length; i++)
		{
			// Extra or non-numeric entries aren't guarded; int.Parse throws on text.
			if (this.optionLines[i] != null)
			{
				this.optionLines[i].SetIntValue(int.Parse(array[i]));
			}
		}
	}

	public string GetOptionString()
	{
		string text = string.Empty;
		for (int i = 0; i < this.optionLines.Length; i++)
		{
			// Needs every row bound, unlike GetOptionOnOffState.
			text += this.optionLines[i].GetIntValue();
			if (i != this.optionLines.Length - 1)
			{
				text += ",";
			}
		}
		return text;
	}

	public void OpenWindow()
	{
		this.m_MainPanel.gameObject.SetActive(true);
		this.m_isVisible = true;
		this.UpdateWindow();
	}

	public void LoadTutorialClearFile()
	{
		string text = Main.st_FileIO.readStringFromFile("Tutorial");
		if (text == null)
		{
			return;
		}
		string[] array = text.Split(new char[]
		{
			','
		});
		for (int i = 0; i < array.Length; i++)
		{
			// Any value other than 1 marks the tutorial as not shown.
			if (int.Parse(array[i]) == 1)
			{
				this.tutorialCleared[i] = true;
			}
			else
			{
				this.tutorialCleared[i] = false;
			}
		}
	}

	public string GetTutorialString()
	{
		string text = string.Empty;
		for (int i = 0; i < this.tutorialCleared.Length; i++)
		{
			if (this.tutorialCleared[i])
			{
				// Appending an int converts it to "1" or "0".
				text += 1;
			}
			else
			{
				text += 0;
			}
			if (i != this.tutorialCleared.Length - 1)
			{
				text += ",";
			}
		}
		return text;
	}

	public void CloseWindow()
	{
		this.m_MainPanel.gameObject.SetActive(false);
		this.m_isVisible = false;
		// Options are saved on every close, then the BGM option is applied at once.
		Main.st_FileIO.writeStringToFile(this.GetOptionString(), "Option");
		Main.st_SFXManager.ActiveBGM(this.GetOptionOnOffState(OptionTypeIndex.BGM));
		if (this.GetOptionOnOffState(OptionTypeIndex.LowCPU))
		{
			Screen.sleepTimeout = -1;
			Application.targetFrameRate = 30;
			QualitySettings.vSyncCount = 0;
			return;
		}
		Screen.sleepTimeout = -1;
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;
	}

	private void UpdateWindow()
	{
		// Error text 254 serves as the format string for the recommend code.
		this.m_RecommndCodeLabel.text = string.Format(ErrorList.GetErrorText(254), Main.st_UserData.m_UserInfo.m_sRecommendCode);
		this.m_UDIDCodeLabel.text = string.Format("UDID : {0}", Main.st_UserData.m_UserInfo.m_UserID);
		// Row 4 is set from the live Play Games sign-in state each time the window opens,
		// overriding its saved value.
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			this.optionLines[4].SetIntValue(1);
			return;
		}
		this.optionLines[4].SetIntValue(0);
	}

	public void InitVoidDefaultText()
	{
	}

	/// <summary>
	/// BeforeChar animates its stats only once this window (and the option and tutorial state it
	/// loads) is set up.
	/// </summary>
	public bool IsTutorial { get { return this.isInitialized; } }
}
