using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Per-character save record; numeric fields use ObscuredInt so values are masked in memory, and
/// array initializers fix slot counts at four equipment and five skills.
/// </summary>
public class CharInvenData
{
    /// <summary>
    /// -1 marks an empty equipment slot.
    /// </summary>
    public ObscuredInt[] equipIds = new ObscuredInt[] { -1, -1, -1, -1 };
    public ObscuredInt[] equipLevels = new ObscuredInt[] { 0, 0, 0, 0 };
    public ObscuredInt charIndex;
    public ObscuredInt petId = -1;
    public ObscuredInt level;
    public ObscuredInt exp;
    /// <summary>
    /// Skill slots start at -2, distinct from the -1 used for empty equipment and pet.
    /// </summary>
    public ObscuredInt[] skillSlots = new ObscuredInt[] { -2, -2, -2, -2, -2 };
    public ObscuredInt costumeId = -1;
    public ObscuredInt grade;
    public ObscuredInt star;
    public ObscuredInt power;
    public ObscuredInt state;
    public CharTable charTable;
    public PetTable petTable;
    public float stateTime;
}
