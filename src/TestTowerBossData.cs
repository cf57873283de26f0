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
}
