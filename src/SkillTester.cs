/*
 * Test harness for skills: Start adds the inspector-set master and target herons to the battle
 * manager's heron group, and pressing F fires skill table entry 9 from the first master at the
 * first target through the arrow manager. Both arrays need at least one element before F is
 * pressed.
 */
using UnityEngine;

public class SkillTester : MonoBehaviour
{
	public Heron[] m_TestMasterHeron;
	public Heron[] m_TestTargetHeron;

	void Start()
	{
		for( int i=0;i<m_TestMasterHeron.Length;++i )
		{
			Main.st_BattleManager.m_HeronGroup.Add( m_TestMasterHeron[i] );
		}

		for( int i=0;i<m_TestTargetHeron.Length;++i )
		{
			Main.st_BattleManager.m_HeronGroup.Add( m_TestTargetHeron[i] );
		}
	}

	void Update()
	{
		if( Input.GetKeyDown( KeyCode.F ) )
		{
			AttackData tmpData = new AttackData();
			tmpData.m_OriginHeron = m_TestMasterHeron[0];
			tmpData.m_TargetHeron = m_TestTargetHeron[0];
			tmpData.m_SkillTable = new SkillTable();
			// The table lookup replaces the new SkillTable from the line above, so AttackData ends
			// up with whatever Find_SKT_Table returns for 9.
			tmpData.m_SkillTable = Main.st_GameTableManager.Find_SKT_Table( 9 );
			
			Main.st_ArrowManager.CreateArrow( tmpData );
		}
	}
}
