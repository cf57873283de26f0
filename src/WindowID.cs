/// <summary>
/// NGUI widget ids of the equipment and extract windows' panels.
/// </summary>
public enum WindowID
{
	EquipWindow = 15160,
	ExtractRuneWindow = 15161,
	ExtractWeaponWindow = 15162
}
