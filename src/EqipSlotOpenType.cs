/// <summary>
/// Where an equipment slot is shown.
/// </summary>
public enum EqipSlotOpenType
{
	EquipSlot,
	EquipExplain,
	EquipUpgradeWindow,
	EquipAlbum,
	EquipMakeCommonRewardWindow
}
