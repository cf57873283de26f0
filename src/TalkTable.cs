/// <summary>
/// Story talk row (TKT sheet); TALK_CONTENTS holds one text per language.
/// </summary>
public class TalkTable
{
	public int TALK_SCENE;
	public string TALK_TYPE;
	public string[] TALK_CONTENTS = new string[4];
}
