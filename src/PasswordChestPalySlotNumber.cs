using UnityEngine;

public class PasswordChestPalySlotNumber : MonoBehaviour {

    public UISprite m_ColorBG;
    public UILabel m_NumLabel;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update (){

	}

    /// <summary>
    /// A state other than 0, 1 or 2 updates only the number. The colors from the previous call stay
    /// in place.
    /// </summary>
    public void Init( int a_Num , int a_State)
    {
        m_NumLabel.text = string.Format("{0}",a_Num);
        switch (a_State)
        {
            case 0:         //  못맞췄을때.
                m_ColorBG.color = new Color32(255,  0,  0, 255);
                m_NumLabel.color = new Color32(  0,  0,  0, 255);
                break;
            case 1:         //  숫자는 맞췄지만 위치가 틀림.
                m_ColorBG.color = new Color32(247, 148, 29, 255);
                m_NumLabel.color = new Color32(  0,  0,  0, 255);
                break;
            case 2:         //	숫자 & 위치 맟춤 
                // For a full match the background goes fully transparent and only the green number
                // remains.
                m_ColorBG.color = new Color32(  0,  0,  0,  0);
                m_NumLabel.color = Color.green;
                break;
        }

    }
}
