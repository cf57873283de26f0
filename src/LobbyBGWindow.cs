/*
 * Manages the lobby loading title. InitGUI finds the container (UI id 1400) and its label, and
 * places an instance of the "Title" resource under that container. OpenWindow and CloseWindow
 * toggle the container, and CloseWindow also destroys the title instance.
 */
using UnityEngine;

public class LobbyBGWindow : MonoBehaviour 
{
	GameObject m_loadingTitle;
	UILabel m_loadingTmpLabel;
	bool m_isInit = false;

	GameObject m_title;


	public void InitGUI()
	{
		if(m_isInit == true)
			return;
		
		m_isInit = true;
		
		m_loadingTitle = NGUI_IDManager.FindInID<Transform>(1400).gameObject;

		m_loadingTmpLabel = NGUI_IDManager.FindInID<UILabel>(1401);

		LoadTitle();
	}

	void LoadTitle()
	{
		string path = string.Format("Title");
		
		// The cast runs before the null check, so a resource that loads but is not a GameObject
		// throws here rather than being skipped.
		m_title = (GameObject)Instantiate(Resources.Load(path));
		if( m_title != null )
		{
			Transform tr = m_title.transform;
			Transform parent = NGUI_IDManager.FindInID<Transform>(1400);
			
			tr.parent = parent;
			tr.localPosition = new Vector3(0, 0, 0);
			tr.localRotation = Quaternion.identity;
			// The title is centred in its parent with no rotation and stretched 101 times in X and
			// Y.
			tr.localScale = new Vector3(101f,101f,1f);
		}
		
		
	}

	public void SetLoadingText( string in_NearStageCurrencyType )
	{
		m_loadingTmpLabel.text = in_NearStageCurrencyType;
	}

	public void OpenWindow()
	{
		m_loadingTitle.SetActive(true);
	}
	
	public void CloseWindow() 
	{
		// The null check lets CloseWindow be called before InitGUI without error. The title
		// instance is destroyed only when the container exists.
		if(m_loadingTitle != null)
		{
			m_loadingTitle.SetActive(false);
			
			Destroy(m_title);
		}
		
	}

	/// <summary>
	/// Shown while the loading title is up (OpenWindow until CloseWindow).
	/// </summary>
	public bool m_isVisible { get { return m_loadingTitle != null && m_loadingTitle.activeSelf; } }
}
