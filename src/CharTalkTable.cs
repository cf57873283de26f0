using System.Collections.Generic;

/// <summary>
/// Character talk row (CTT sheet): the talk list of the current language and the running talk index.
/// </summary>
public class CharTalkTable
{
	public List<CharTalk> CHAR_TALK_LIST = new List<CharTalk>();
	public int TALK_INDEX;
}
