/// <summary>
/// Hero list element filter (Water..Dark match element numbers 0..4).
/// </summary>
public enum INNWindowManagerElementFilterType
{
	All,
	Water,
	Fire,
	Wind,
	Light,
	Dark
}
