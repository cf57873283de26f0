/// <summary>
/// Which talk the talk window plays; decides what happens when it ends.
/// </summary>
public enum TalkType
{
	StageIntro = 0,
	Intro,
	StageEnd,
	FirstLobbyTalk,
	TutorialTalk
}
