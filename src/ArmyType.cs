/// <summary>
/// A unit's class. Knight..Healer are the character table's class numbers 0..3 (MIX ARMOR_POS = class * 10 + index,
/// Princess 40); ArtifactState loops (ArmyType)0..3 over the four hero classes.
/// </summary>
public enum ArmyType
{
	Knight = 0,
	Archer = 1,
	Magician = 2,
	Healer = 3,
	Princess = 4,
	Pet = 5
}
