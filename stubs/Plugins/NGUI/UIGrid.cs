// Stand-in for NGUI's UIGrid: lays its children out in cells, left to right, maxPerLine to a row.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	// 0: one endless row.
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// The children are ordered by name.
	public bool sorted = false;
	// Inactive children take no cell.
	public bool hideInactive = true;
	// Kept for callers; positions are always set at once here.
	public bool animateSmoothly = false;
	// Set to lay the children out on the next frame.
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });

		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
