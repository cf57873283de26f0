/// <summary>
/// Plain record of base-result rewards; it holds data only and has no behaviour.
/// </summary>
public class AzitResultInfo
{
	public long Diamond;

	public long Coin;

	public int WarningCount;

	public int IncreaseGuildExp;

	public long BabyFever;

	/// <summary>
	/// One azit battle's end: the boss HP left and at the start, whether the azit was taken (1:
	/// the reward follows), its owner, the result code and the open day. Coin is what the
	/// player's attacks earned.
	/// </summary>
	public long m_iBasePoint;
	public long m_iCurPoint;
	public int m_nFirstGet;
	public int m_nOwnerIdx;
	public int m_nResult;
	public int m_OpenDay;

	public long DestroyCnt { get { return m_iBasePoint; } set { m_iBasePoint = value; } }
	public long m_nMonsterHP { get { return m_iBasePoint; } set { m_iBasePoint = value; } }
	public long m_AcquireAttackPoint { get { return m_iBasePoint; } set { m_iBasePoint = value; } }
	public long OriginalCnt { get { return m_iCurPoint; } set { m_iCurPoint = value; } }
	public long m_nAttackPoint { get { return m_iCurPoint; } set { m_iCurPoint = value; } }
	public long m_TotalAttackPoint { get { return m_iCurPoint; } set { m_iCurPoint = value; } }
	public long m_lGetCoin { get { return Coin; } set { Coin = value; } }
	public long PlayerDestroyCnt { get { return Coin; } set { Coin = value; } }
	public long m_nAddExperience { get { return Coin; } set { Coin = value; } }
	public long m_AttackReward { get { return Coin; } set { Coin = value; } }
	public int m_isDefense { get { return m_nFirstGet; } set { m_nFirstGet = value; } }
	public int m_MagoCnt { get { return m_nFirstGet; } set { m_nFirstGet = value; } }
}
