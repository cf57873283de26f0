/*
 * Holds a horizontal position and a vertical offset of 10; its Start and LateUpdate hooks do
 * nothing.
 */
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class TowerDragger : MonoBehaviour
{
	private float m_fCurPosX;
	private float m_fOffsetY = 10f;

	private void Start()
	{
	}

	private void LateUpdate()
	{
	}
}
