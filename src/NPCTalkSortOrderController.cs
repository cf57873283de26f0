/*
 * Shifts the sorting order of every SpriteRenderer under this object, inactive ones included, by
 * m_CurSortOrder, first at Awake.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;
using System.Runtime.CompilerServices;

public class NPCTalkSortOrderController : MonoBehaviour
{
	public int m_CurSortOrder;
	// Use this for initialization
	
	void Awake()
	{
		UpdateWindow();
	}
	
	public void UpdateWindow()
	{
		SpriteRenderer[] renderer = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		if (renderer!=null)
		{
			foreach(SpriteRenderer r in renderer)
			{
				if (r!=null)
				{
					// Adds rather than sets, so each further UpdateWindow call shifts again: order
					// 2 with offset 5 becomes 7, then 12.
					r.sortingOrder += m_CurSortOrder;
				}
			}
		}
		
		
	}
}
