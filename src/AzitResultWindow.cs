/*
 * Shows the end-of-battle result panel. InitGUI binds its widgets and the OK button once.
 * OpenWindow fills the widgets from an AzitResultInfo. The OK button closes the panel, sets the
 * lobby state and reopens the mail box and the current azit info window.
 */
using UnityEngine;

public class AzitResultWindow : MonoBehaviour {

	bool mAlreadyEvented = false;
	
	public bool m_isVisible;
	
	NGUI_MyPanelManager mMyPanel;
	
	
	
	UISlider mDestroySlider;
	
	
	UILabel mDestroyPercentLabel;
	UILabel mCountLabel;
	UILabel mEnemyCountLabel;
	UILabel mGetMileageLabel;
	
	public void InitGUI()
	{
		// Guard so the widget lookup and the OK button binding happen only on the first call.
		if(mAlreadyEvented == true)
			return;
		
		mAlreadyEvented = true;
		
		mMyPanel = NGUI_IDManager.FindInID<NGUI_MyPanelManager>((int)UI_OBJ_LIST.AZIT_RESULT_WINDOW);
		
		mCountLabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.AR_COUNT_LABEL);
		
		mEnemyCountLabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.AR_ENEMY_CNT_LABLE);
		
		mDestroySlider = NGUI_IDManager.FindInID<UISlider>((int)UI_OBJ_LIST.AR_DESTROY_SLIDER);
		mDestroyPercentLabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.AR_DESTORY_PERCENT_LABEL);
		
		mGetMileageLabel = NGUI_IDManager.FindInID<UILabel>((int)UI_OBJ_LIST.AR_GET_MILEAGE);
		NGUI_IDManager.SetButtonEvent ((int)UI_OBJ_LIST.AR_OK_BUTTON, this.gameObject, "GoBack"); 
 

		
	}
	
	void GoBack()
	{
		CloseWindow();
		
		Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
		
		Main.st_MailBoxWindow.OpenWindow();
		Main.st_AzitInfoWindow.OpenWindow( Main.st_AzitInfoWindow.m_pCurAZT);
		
	}
	
	
	public void OpenWindow(AzitResultInfo pData)
	{
		m_isVisible = true;
		mMyPanel.BringIn();
		
		// Share of the original count left standing; e.g. OriginalCnt 20 and DestroyCnt 5 give
		// 0.75 on the slider and "75%" in the label.
		float tDestroyPercent = 1.0f - ((float)pData.DestroyCnt / (float)pData.OriginalCnt  );
		mDestroySlider.sliderValue = tDestroyPercent;
		mDestroyPercentLabel.text = string.Format("{0:N0}%",tDestroyPercent * 100.0f);
		
		// With PlayerDestroyCnt 4 of 20 this label shows "20", the enemy label shows "4", and the
		// last label shows "5 / 20".
		float tPlayerPercent = (float)pData.PlayerDestroyCnt / (float)pData.OriginalCnt;
		mCountLabel.text = string.Format("{0:N0}",tPlayerPercent * 100.0f);
		
		mEnemyCountLabel.text = string.Format("{0:N0}",pData.PlayerDestroyCnt);
		
		
		mGetMileageLabel.text = string.Format("{0:N0} / {1:N0}",pData.DestroyCnt, pData.OriginalCnt );
	}
	
	
	
	
	
	public void CloseWindow()
	{
		m_isVisible = false;
		mMyPanel.Dismiss();
	}
}
