/*
 * Moves the battle camera's x to the ally front line each frame and offsets up to seven background
 * layers from that position to give a parallax effect. When the front line is negative the camera
 * is left alone and the layers keep the last stored position. m_MapLayers must not be longer than
 * m_Speed, which supplies one factor per layer.
 */
using UnityEngine;

public class BattleMap : MonoBehaviour
{
	public bool TestMode = false;
	float m_CurPos;
	Transform m_StageTrenfrom;
	public Transform[] m_MapLayers = new Transform[7];

	void Start()
	{
		m_StageTrenfrom = Main.st_BattleManager.m_StageRoot.transform;
	}

	float[] m_Speed = new float[]{1f, 0.8f, 0.6f, 0.4f, 0.2f, 0.1f, 0.01f};

	void Update()
	{
		if( Main.st_BattleManager.m_fCurAllyFrontLine >= 0f )
		{
			// m_CurPos is recomputed from the front line every frame, so TestMode's 10 units per
			// second adds only one frame's worth on top rather than building up.
			m_CurPos = Main.st_BattleManager.m_fCurAllyFrontLine;
			
			if( TestMode == true )
			{
				m_CurPos += 10f*Time.deltaTime;
			}
			
			Vector3 Pos = Main.st_BattleMapManager.m_BattleMovingCamera.localPosition;
			Pos.x = m_CurPos;
			
			Main.st_BattleMapManager.m_BattleMovingCamera.localPosition = Pos;
		}

		for( int i=0;i<m_MapLayers.Length;++i )
		{
			if( m_MapLayers[i] != null )
			{
				Vector3 Pos = m_MapLayers[i].localPosition;
				// A layer's x is the position times one minus its factor: at position 100, layer 0
				// with factor 1 stays at 0 and layer 6 with factor 0.01 sits at 99.
				Pos.x = m_CurPos*(1f - m_Speed[i]);
				m_MapLayers[i].localPosition = Pos;
			}
		}
	}
}
