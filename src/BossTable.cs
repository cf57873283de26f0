/// <summary>
/// Boss row (BST sheet); SD_HP is derived from IDENTITY by the loader.
/// </summary>
public class BossTable
{
	public int BOSS_INDEX;
	public int IDENTITY;
	public int MAP_INDEX;
	public string BOSS_NAME;
	public int RARITY;
	public int BOSS_TYPE;
	public string BOSS_LOOK;
	public string BOSS_ATTACK;
	public float BOSS_ATTACK_INTERVAL;
	public float BOSS_ATTACK_RANGE;
	public int BOSS_ATTACK_DELAY;
	public string SPECIAL_SKILL;
	public float EFFECT_PERIOD;
	public float EFFECT_DURATION;
	public float EFFECT_INTENSITY;
	public string EFFECT_IMAGE;
	public int EFFECT_REWARD;
	public string BOSS_SPEECH_BEFORE;
	public string BOSS_SKILL_NAME;
	public int SD_HP;

	/// <summary>
	/// charImageI reads and writes BOSS_INDEX, so setting it also changes the row's boss index.
	/// </summary>
	public int charImageI { get { return BOSS_INDEX; } set { BOSS_INDEX = value; } }
	/// <summary>
	/// costNum shares its storage with EFFECT_REWARD, so a write through either name is seen
	/// through the other.
	/// </summary>
	public int costNum { get { return EFFECT_REWARD; } set { EFFECT_REWARD = value; } }
}
