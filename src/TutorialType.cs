/// <summary>
/// Tutorial talks: index into OptionWindow's 30 cleared flags; the talk is stage table row 10002 + value.
/// </summary>
public enum TutorialType
{
	STAGELIST = 0,
	INN,
	LEVELUP,
	POTAL,
	EQUIP,
	COLLECTION,
	GUILD,
	RAID,
	AZIT,
	LOGBRIDGE,
	PWCHAST
}
