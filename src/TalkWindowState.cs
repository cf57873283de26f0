/// <summary>
/// What the talk window shows for the current step: the speaker (TalkTable index, -1 for none),
/// its face state and side, an animation to load and play, the speech, and the action (and how
/// many of it) the step waits for. Values carry over between steps until Reset.
/// </summary>
public class TalkWindowState
{
	public int		m_iCharIndex;
	public int		m_iCharState;
	public int		m_iCharSide;
	public string	m_sCharName;
	public string	m_sLoadAniFile;
	public string	m_sSetAniName;
	public string	m_sSpeech;
	public string	m_sMustNeedAction;
	public int		m_iMustNeedCount;

	public TalkWindowState()
	{
		Reset();
	}

	public void Reset()
	{
		m_iCharIndex		= -1;
		m_iCharState		= 0;
		m_iCharSide			= 0;
		m_sCharName			= string.Empty;
		m_sLoadAniFile		= string.Empty;
		m_sSetAniName		= string.Empty;
		m_sSpeech			= string.Empty;
		m_sMustNeedAction	= string.Empty;
		m_iMustNeedCount	= 0;
	}
}
