/// <summary>
/// Talk character row (TKT sheet), found by the talk's charindex: TALK_TYPE is the face prefab path and
/// TALK_CONTENTS the per-language name.
/// </summary>
public class TalkTable
{
	public int TALK_SCENE;
	public string TALK_TYPE;
	public string[] TALK_CONTENTS = new string[4];

	public string m_sFaceObjPath { get { return TALK_TYPE; } set { TALK_TYPE = value; } }
	public string[] m_sName { get { return TALK_CONTENTS; } set { TALK_CONTENTS = value; } }
}
