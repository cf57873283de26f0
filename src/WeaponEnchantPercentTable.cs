/// <summary>
/// Weapon enchant row (WEP sheet): the stones (WS_GOLD), rubies (NEED_COUNT) and success percent
/// (WS_PROB) of one enchant level.
/// </summary>
public class WeaponEnchantPercentTable
{
	public int ANVIL_ID;
	public int WS_CLASS;
	public int LEVEL;
	public int WS_GOLD;
	public int NEED_COUNT;
	public int WS_PROB;

	public int iMakeGold { get { return WS_GOLD; } set { WS_GOLD = value; } }
	public int iNeedJewel { get { return NEED_COUNT; } set { NEED_COUNT = value; } }
	public int iSuccessPercent { get { return WS_PROB; } set { WS_PROB = value; } }
}
