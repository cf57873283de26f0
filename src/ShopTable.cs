/// <summary>
/// Shop row (SHT sheet).
/// </summary>
public class ShopTable
{
	/// <summary>
	/// ShopWindow gives each non-null row its own BuyGoldSlot, in table order, and skips null rows.
	/// </summary>
	public int SHT_INDEX;
	public int LEVEL;
	public string[] POS_COUNT = new string[4];
	public int NEXT_INDEX;
	public int MAX_UNLOCK;
	public int NEED_GOLD;
	public int NPC_SAY;
	public string BG_IMAGE;
	public string HALL_IMAGE;
	public int HALL_NEW;
}
