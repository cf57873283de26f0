using UnityEngine;
using System;

public class PasswordChestPalySlot : MonoBehaviour {
    public UILabel m_CurMaxCntLabel;
    public PasswordChestPalySlotNumber[] m_PasswordChestPalySlotNumbers = new PasswordChestPalySlotNumber[4];

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update (){

	}

    /// <summary>
    /// _str needs at least eight comma-separated integers: four guessed numbers, then their four
    /// states, e.g. "1,2,3,4,0,1,2,0". Fewer fields or non-numeric text throws.
    /// </summary>
    public void SetData( Int32 a_iTryCnt , string _str)
    {
        string[] splits = _str.Split(',');

        for (int i = 0; i < 4; i++)
        {
            m_PasswordChestPalySlotNumbers[i].Init( Int32.Parse(splits[i]) ,Int32.Parse(splits[i+4]) );
            Main.st_PWChestPlayWindow.m_PasswardChestPlayingbtns[i].SetLastState(Int32.Parse(splits[i]), Int32.Parse(splits[i + 4]));
        }

        m_CurMaxCntLabel.text = string.Format("{0} / {1}", a_iTryCnt, Main.st_PWChestPlayWindow.m_MaxTryCnt);

    }

    /// <summary>
    /// Set while the slot is taken from its window's pool.
    /// </summary>
    public bool m_bUse;
}
