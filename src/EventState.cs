/// <summary>
/// Input events the lobby's state machine waits on: set when the login button is clicked,
/// cleared when the LOGIN state is entered or a login fails.
/// </summary>
public class EventState
{
	public bool		m_isLoginClicked;
}
