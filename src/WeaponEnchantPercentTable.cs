/// <summary>
/// Weapon enchant chance row (WEP sheet).
/// </summary>
public class WeaponEnchantPercentTable
{
	public int ANVIL_ID;
	public int WS_CLASS;
	public int LEVEL;
	public int WS_GOLD;
	public int NEED_COUNT;
	public int WS_PROB;
}
