/*
 * Scrolls seven background layers in parallax. While the ally front line is zero or more, it moves
 * the battle camera to that line; a negative value keeps the last one. Each layer is placed at
 * frontLine × (1 − its rate), so with a front line of 100, layer 0 stays at 0 and layer 6 goes to
 * 99.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class LobbyBG : MonoBehaviour
{
	public Transform[] m_MapLayers = new Transform[7];
	private float[] layerFollowRates = new float[]
	{
		1f,
		0.8f,
		0.6f,
		0.4f,
		0.2f,
		0.1f,
		0.01f
	};
	private float frontLine;
	private Transform stageRoot;

	private void Start()
	{
		this.stageRoot = Main.st_BattleManager.m_StageRoot.transform;
	}

	private void Update()
	{
		if (Main.st_BattleManager.m_fCurAllyFrontLine >= 0f)
		{
			this.frontLine = Main.st_BattleManager.m_fCurAllyFrontLine;
			Vector3 localPosition = Main.st_BattleMapManager.m_BattleMovingCamera.localPosition;
			localPosition.x = this.frontLine;
			Main.st_BattleMapManager.m_BattleMovingCamera.localPosition = localPosition;
		}
		// Assumes m_MapLayers has no more entries than layerFollowRates, which has seven.
		for (int i = 0; i < this.m_MapLayers.Length; i++)
		{
			Vector3 localPosition2 = this.m_MapLayers[i].localPosition;
			localPosition2.x = this.frontLine * (1f - this.layerFollowRates[i]);
			this.m_MapLayers[i].localPosition = localPosition2;
		}
	}
}
