using UnityEngine;

/// <summary>
/// Player variant of the clan row, reusing the same label slots with different content.
/// </summary>
public class AzitBattleRegUserListSlot : MonoBehaviour
{
    public bool ayf;
    public UILabel m_RankingLabel;              //! 랭킹
    public UILabel m_ClanLevel;                 //! 클랜 레벨
    public UILabel m_ClanNameLabel;             //! 클랜명
    public UILabel m_ClanMasterNickName;        //! 클랜장 닉네임
    public UILabel m_ClanMemberCntLabel;        //! 클랜 구성원 수
    public UISlider m_ConquerGauge;             //! 내구도 게이지
    public UILabel m_ConquerPercentLabel;       //! 점령 퍼센트
    public UILabel m_CurRegAzitAttackMemberCntLabel;    //! 현재 신청한 공략 멤버 수
    public UILabel m_LeftHPLabel;               //! 남은 체력 수치
    private UserInfo m_UserData;

    void Start()
    {
    }


    void Update()
    {
    }

    public void SetData(UserInfo user_data, int rank)
    {
        m_UserData = user_data;

        m_RankingLabel.text         = string.Format("");               //! 랭킹?? 따로 표기하지 않는다.
        m_ClanLevel.text            = string.Format("");
        // The clan-name slot holds the player's nickname, and the player's own row is matched by
        // UID rather than by name.
        m_ClanNameLabel.text        = string.Format("{0}", user_data.Nick);         //! 유저 닉네임 표기

        if (user_data.UID == Main.st_UserData.m_UserInfo.UID)
        {
            m_ClanNameLabel.color   = new Color32(255, 255, 0, 255);     //! 본인일 경우 폰트 변경하여 표기
        }
        else
        {
            m_ClanNameLabel.color   = new Color32(255, 255, 255, 255);     //! 본인일 경우 폰트 변경하여 표기
        }

        m_ClanMasterNickName.text   = string.Format("{0}", user_data.ClanMasterName);     //! 클랜장 닉네임 표기
        // The member-count slot shows ImgNum as given.
        m_ClanMemberCntLabel.text   = string.Format("{0}", user_data.ImgNum);

        // Same lost-HP ratio as the clan row, e.g. 2500 of 5000 left gives 0.5; a zero MaxCastleHP
        // is not guarded.
        float fConquer          = (float)((float)1.0 - (float)((float)user_data.CastleHP / (float)user_data.MaxCastleHP));

        m_ConquerGauge.value        = fConquer;      //! 점령 게이지
        m_ConquerPercentLabel.text  = string.Format("{0:N0}%", (fConquer * 100));     //! 퍼센트 표기
        // Lost HP over max HP, not remaining HP.
        m_LeftHPLabel.text  = string.Format("{0:N0} / {1:N0}", (long)(user_data.MaxCastleHP - user_data.CastleHP), user_data.MaxCastleHP);    //! 점령 체력량 표기
    }
}
