using UnityEngine;

/// <summary>
/// One row of the registered-clan list; SetData fills every label from a ClanData and keeps that
/// data for this row.
/// </summary>
public class AzitBattleRegClanListSlot : MonoBehaviour
{
    public bool aye;

    public UILabel m_RankingLabel;              //! 랭킹
    public UILabel m_ClanLevel;                 //! 클랜 레벨
    public UILabel m_ClanNameLabel;             //! 클랜명
    public UILabel m_ClanMasterNickName;        //! 클랜장 닉네임
    public UILabel m_ClanMemberCntLabel;        //! 클랜 구성원 수
    public UISlider m_ConquerGauge;             //! 내구도 게이지
    public UILabel m_ConquerPercentLabel;       //! 점령 퍼센트
    public UILabel m_CurRegAzitAttackMemberCntLabel;    //! 현재 신청한 공략 멤버 수
    public UILabel m_LeftHPLabel;               //! 남은 체력 수치

    private ClanData m_ClanData;

    void Start()
    {
    }


    void Update()
    {
    }

    public void SetData(ClanData clan_data, int rank)
    {
        m_ClanData = clan_data;

        // The format has no placeholder, so rank is ignored and the label is always empty.
        m_RankingLabel.text         = string.Format("", rank);               //! 랭킹?? 따로 표기하지 않는다.
        m_ClanLevel.text            = string.Format("Lv.{0}", clan_data.clanlvl);     //! 클랜 레벨 표기
        m_ClanNameLabel.text        = string.Format("{0}", clan_data.name);         //! 클랜명 표기

        // Both branches set the color, so a recycled row never keeps the yellow highlight from
        // earlier data.
        if (clan_data.name == Main.st_UserData.m_UserInfo.ClanName)
        {
            m_ClanNameLabel.color   = new Color32(255, 255, 0, 255);     //! 유저가 속한 클랜일 경우 폰트 변경하여 표기
        }
        else
        {
            m_ClanNameLabel.color   = new Color32(255, 255, 255, 255);     //! 유저가 속한 클랜일 경우 폰트 변경하여 표기
        }

        m_ClanMasterNickName.text   = string.Format("{0}", clan_data.Nick);     //! 클랜장 닉네임 표기

        if(clan_data.Nick == Main.st_UserData.m_UserInfo.Nick)
        {
            m_ClanMasterNickName.color = new Color32(255, 255, 0, 255);     //! 클랜장 닉네임이 유저의 닉네임일 경우 폰트 변경하여 표기
        }
        else
        {
            m_ClanMasterNickName.color = new Color32(255, 255, 255, 255);     //! 클랜장 닉네임이 유저의 닉네임일 경우 폰트 변경하여 표기
        }

        // Capacity is level times 5, e.g. level 4 shows "12 / 20".
        m_ClanMemberCntLabel.text   = string.Format("{0} / {1}", clan_data.membercount, (clan_data.clanlvl * 5));   //! 클랜 정원 / 클랜 최대 정원      (현재 클랜 정원 / 클랜 레벨 * 5 == 클랜 최대 정원)

        // Share of castle HP already lost, e.g. 3000 of 10000 left gives 0.7 (70%); a zero max
        // gives NaN or infinity.
        float fConquer          = (float)( (float)1.0 - (float)( (float)clan_data.curcastlehp / (float)clan_data.maxcastlehp ) );

        m_ConquerGauge.value        = fConquer;      //! 점령 게이지
        // N0 rounds to a whole percent, so 0.705 shows as "71%".
        m_ConquerPercentLabel.text  = string.Format("{0:N0}%", (fConquer * 100));     //! 퍼센트 표기
        m_CurRegAzitAttackMemberCntLabel.text = string.Format( ErrorList.GetErrorText(212) , (clan_data.currentreadychal));    //! 현재 신청한 공략 멤버 수
        // Shows HP taken so far rather than HP left, e.g. 3000 left of 10000 gives "7,000 /
        // 10,000".
        m_LeftHPLabel.text  = string.Format("{0:N0} / {1:N0}", (long)(clan_data.maxcastlehp - clan_data.curcastlehp), clan_data.maxcastlehp);    //! 점령 체력량 표기
    }

    public bool m_bInUse { get { return aye; } set { aye = value; } }
}
