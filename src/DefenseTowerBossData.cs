public class DefenseTowerBossData
{
	public int bossHp;

	public int bossAttack;
}
