/*
 * One farm plot in the farm window. It shows an empty or locked plot, or a growing plant whose
 * progress it tracks in seconds. SetData either clears the plot (plant id -1) or loads the plant's
 * table and the seconds already grown. From then on Update adds wall-clock time every frame and,
 * while the farm window is visible, refreshes the timer, progress bar and growth sprite. Clicks go
 * to the farm window, or, for removal, to a confirmation message that keeps a reference to this
 * slot.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class FarmSlot : MonoBehaviour
{
	public	bool m_isLock = true;

    public FarmTable    m_pCurFarmTable;

    /// <summary>
    /// Seconds grown so far. It is compared with plant_time * 60, so a plant_time of 30 completes
    /// at 1800 seconds; isComplte and Update use the same threshold.
    /// </summary>
    public double m_PlatingTime;

    /// <summary>
    /// Wall-clock reference for Update, which adds the time since this moment and then moves it to
    /// now.
    /// </summary>
    public DateTime m_LastCheckTime;

	public int FarmArrayIndex;

	public int	FarmUnLockStageIndex;


    public UIPanel m_MainPanel;

    public UISprite     m_PlantImageSprite;

    public GameObject m_CompleteBtnObj;

    public GameObject m_SetPlantBtnObj;

    public UISprite m_SetPlantSeedBtnSprite;

    public GameObject m_InfoPanelObj;

    public UISlider m_ProgressBar;

    public UILabel  m_PlantNameLabel;

    public UILabel m_PlantLeftTimeLabel;

    public UILabel m_RewardGoldCntLabel;

	bool m_isInfoPanelOpen;

	float   m_fUpdateCheckTime = 1.0f;
	/// <summary>
	/// Counts down in frame time; when it reaches zero the display is refreshed and it is reset to
	/// m_fUpdateCheckTime.
	/// </summary>
	public	float	m_fUpdateTime;

	/// <summary>
	/// Growth sprite index last shown, so the sprite is only swapped when the stage changes. -1
	/// makes the next refresh set it.
	/// </summary>
	int	LastPlantStepIndex = -1;

	void Start()
	{
		// Lower slots get a higher panel depth so they draw over the ones above: y = 400 gives 21,
		// and y = 160 gives 21 + 240 / 24 = 31. Integer division groups every 24 units of height.
		m_MainPanel.depth = 21+(400-(int)(this.gameObject.transform.localPosition.y))/24;
	}

	public	void	ClickInfoBtn()
	{
		// A locked plot only reports which stage unlocks it.
		if( m_isLock )
		{
			StageStateTable find_sst = Main.st_GameTableManager.Find_SST_Table(FarmUnLockStageIndex);
			if( find_sst != null )
			{
				string	temp = string.Format(ErrorList.GetErrorText(108), find_sst.grade_id, find_sst.diff_step);
				Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, temp);
			}

			return;

		}

		if( m_pCurFarmTable == null )
			return;

		Main.st_FarmWindow.ClickFarmInfoBtn(this);
	}

	public	void	OpenInfoWindow()
	{
		m_InfoPanelObj.SetActive(true);
		m_isInfoPanelOpen = true;

		// Zero makes the next Update refresh the panel at once instead of waiting out the
		// interval.
		m_fUpdateTime = 0.0f;

	}

	public	void	CloseInfoWindow()
	{
		m_InfoPanelObj.SetActive(false);
		m_isInfoPanelOpen = false;
	}

	public	void	LockUpdate()
	{
		// Only empty plots are redrawn here; a planted plot keeps its plant sprite.
		if( m_pCurFarmTable != null )
		{
			return;
		}


		if( m_isLock == false )
		{
			m_PlantImageSprite.spriteName = "farm00_empty";
			m_SetPlantBtnObj.SetActive(true);
		}
		else
		{
			m_PlantImageSprite.spriteName = "factory_empty";
			m_SetPlantBtnObj.SetActive(false);
		}
		m_PlantImageSprite.MakePixelPerfect();
	}

	void	CancelBtn()
	{
		
		string	temp = string.Format(ErrorList.GetErrorText(109), m_pCurFarmTable.plant_name[Main.st_UserData.m_LanguageIdx]);
		Main.st_MessageBoxManager.Add_Message(GameMessageType.DeleteFarmSlot, temp); 
		// The message box keeps this slot so the confirmed deletion can act on it.
		Main.st_MessageBoxManager.m_DeleteFarmSlot = this;
	}

	void ClickCompleteBtn()
	{

		Main.st_FarmWindow.ClickCompleteBtn(this);
	}

	void ClickSetPlantBtn()
	{
		Main.st_FarmWindow.ClickSetPlantBtn(this);
	}

	public	void	UpdateSetSeed(MaterialItemTable find_mit)
	{
		if( find_mit == null )
		{
			m_SetPlantSeedBtnSprite.gameObject.SetActive(false);
		}
		else
		{
			m_SetPlantSeedBtnSprite.spriteName = find_mit.m_c6MaterialIconName;
			m_SetPlantSeedBtnSprite.gameObject.SetActive(true);
		}
	}

	public	void	SetData(int plant_id, double total_platingTime, int plant_gold)
	{
		// -1 marks an empty plot, which also closes its info panel.
		if( plant_id == -1 )
		{
            m_pCurFarmTable = null;
			LastPlantStepIndex = -1;

			if( m_isLock == false )
			{
                m_PlantImageSprite.spriteName = "farm00_empty";
				m_SetPlantBtnObj.SetActive(true);

			}
			else
			{
                m_PlantImageSprite.spriteName = "factory_empty";
				m_SetPlantBtnObj.SetActive(false);
			}

			m_CompleteBtnObj.SetActive(false);
            m_PlantImageSprite.MakePixelPerfect();

            CloseInfoWindow();

            return;
		}


		// Starting the clock here keeps Update from adding time that total_platingTime already
		// counts.
		m_LastCheckTime = DateTime.Now;

        m_pCurFarmTable = Main.st_GameTableManager.Find_FAT_Table(plant_id);
        m_PlatingTime = total_platingTime;
        m_PlantImageSprite.spriteName = m_pCurFarmTable.plant_step[0];

        m_PlantImageSprite.MakePixelPerfect();

        m_SetPlantBtnObj.SetActive(false);
        m_CompleteBtnObj.SetActive(false);
        m_ProgressBar.value = 0;

        m_PlantNameLabel.text = string.Format("{0}", m_pCurFarmTable.plant_name[Main.st_UserData.m_LanguageIdx]);
        // The shown reward is twice plant_gold.
        m_RewardGoldCntLabel.text = string.Format("{0}", plant_gold * 2);


	}

    public bool isComplte()
    {
        if (m_pCurFarmTable == null)
            return false;

		if( m_PlatingTime >= m_pCurFarmTable.plant_time * 60)
        {
            return true;
        }

        return false;
    }

	void	Update()
	{
		if (m_pCurFarmTable == null)
			return;

		if (m_isInfoPanelOpen || Main.st_FarmWindow.m_isVisible == true)
			m_fUpdateCheckTime = 1.0f;
		else
			m_fUpdateCheckTime = 10.0f;

		TimeSpan elapsedTime = DateTime.Now - m_LastCheckTime;

		// Growth accrues on every frame while a plant is set, even when the window is hidden, so
		// no time is lost before it reopens.
		m_PlatingTime += elapsedTime.TotalSeconds;

		m_LastCheckTime = DateTime.Now;

		// Drawing is skipped while the farm window is hidden; the growth above still counts.
		if (Main.st_FarmWindow.m_isVisible == false)
			return;

		m_fUpdateTime -= Time.deltaTime;
		if( m_fUpdateTime <= 0.0f)
		{
			m_fUpdateTime = m_fUpdateCheckTime;

			// Index 3 is the finished sprite. The completion button replaces the timer and the
			// info panel closes.
			if (m_PlatingTime >= m_pCurFarmTable.plant_time * 60)
			{
				m_CompleteBtnObj.SetActive(true);
				m_PlantImageSprite.spriteName = m_pCurFarmTable.plant_step[3];
				m_PlantImageSprite.MakePixelPerfect();
				CloseInfoWindow();

			}
			else
			{
				m_CompleteBtnObj.SetActive(false);
				UpdateLeftTimeLabel();
			}
		}

	}

	void	UpdateLeftTimeLabel()
	{

		// Remaining seconds are split into hours, minutes and seconds: 3725 seconds shows "01 : 02
		// : 05".
		int leftsec = (int)(m_pCurFarmTable.plant_time * 60 - m_PlatingTime);

		int t = leftsec;
		int sec = t % 60;
		t /= 60;
		int min = t % 60;
		int hour = t / 60;

		m_PlantLeftTimeLabel.text =  string.Format("{0:00} : {1:00} : {2:00}", hour,min,sec);

		m_ProgressBar.value = (float)(m_PlatingTime / (float)(m_pCurFarmTable.plant_time * 60));

		// This runs only before completion, so the ratio is below 1 and the index runs 0 to 2. A
		// ratio of 0.5 gives stage 1.
		int cur_plant_stepIndex = (int)(m_ProgressBar.value*3f);
		if( cur_plant_stepIndex != LastPlantStepIndex )
		{
			m_PlantImageSprite.spriteName = m_pCurFarmTable.plant_step[cur_plant_stepIndex];
			m_PlantImageSprite.MakePixelPerfect();
			LastPlantStepIndex = cur_plant_stepIndex;
		}

	}
}
