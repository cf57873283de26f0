/// <summary>
/// Material item row (MIT sheet); NAME holds one name per language.
/// </summary>
public class MaterialItemTable
{
	public int INDEX;
	public int SORT;
	public int GRADE;
	public string[] NAME = new string[4];
	public string CHANNEL;
}
