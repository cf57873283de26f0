using UnityEngine;

/// <summary>
/// Holds inspector references only; this class sets none of them itself.
/// </summary>
public class CollectionSlot : MonoBehaviour {

	public UISprite[] m_ItemIcons;
	public GameObject[] m_ItemGetCheckObj;
	public GameObject m_GetMarkObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
