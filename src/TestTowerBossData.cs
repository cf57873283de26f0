using UnityEngine;
using System.Net.Mail;
using System.Net.Security;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Boss stats for a tower floor; the sprite ids use ObscuredInt to keep them hidden in memory.
/// </summary>
public class TestTowerBossData
{
	public ObscuredInt BossSprite;
	public ObscuredInt BossBodySprite;
	public long BossMaxHp;
	public int BossSpeed;
	public int BossSkillIndex;

	/// <summary>
	/// The player's tower record: best floor, best total, last run's damage and the best run's
	/// damage; and the time a run lasts (seconds).
	/// </summary>
	public int m_maxFloor;
	public long m_AllDamage;
	public int m_damage;
	public int m_maxdamage;
	public int m_PlayTime;
}
