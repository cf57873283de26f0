/// <summary>
/// Pet levels the pet window treats specially.
/// </summary>
public enum PetLv
{
	Lv10 = 10	// highest pet level
}
