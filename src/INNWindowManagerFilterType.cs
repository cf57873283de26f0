/// <summary>
/// Hero list class filter (Knight..Healer match class numbers 0..3).
/// </summary>
public enum INNWindowManagerFilterType
{
	All,
	Knight,
	Archer,
	Magician,
	Healer
}
