/// <summary>
/// Story quest row (SQT sheet).
/// </summary>
public class StoryQuestTable
{
	public int INDEX;
	public int SQ_SCENE;
	public string SQ_DESC;
	public string[] SQ_TALK = new string[4];
	public string[] MONSTER_NAME = new string[4];
}
