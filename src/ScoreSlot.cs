using UnityEngine;

/// <summary>
/// Holds references for one ranking row; this class sets none of them itself.
/// </summary>
public class ScoreSlot : MonoBehaviour {

	public bool m_isUse = false;

	public UILabel m_RankNumLabel;
	public UISprite m_FaceIcon;
	public UILabel m_TitleLabel;
	public UILabel m_UserIDLabel;
	public UILabel m_FloorNumLabel;
	public UILabel m_PlayTimeLabel;

	public GameObject m_FriendFaceObj;
	public UITexture m_FriendFace;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
