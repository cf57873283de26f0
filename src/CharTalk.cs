/// <summary>
/// One line a hero can say (a CTT cell entry "type^text"): when it is said, and the text.
/// </summary>
public class CharTalk
{
	public int		TALK_TYPE;
	public string	TALK_CONTENTS;
}
