/// <summary>
/// Sound row (SDT sheet).
/// </summary>
public class SoundDataTable
{
	public int SDT_ID;
	public string SDT_NAME;
	public int SDT_CATEGORY;
	public float SDT_VOL_OFFSET;
}
