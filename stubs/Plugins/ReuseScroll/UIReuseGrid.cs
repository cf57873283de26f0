// Stand-in for the NGUI reuse-scroll add-on: a grid that keeps a list of row data and fills row objects
// made from ItemPrefab with it (one row object per data item here, since nothing is drawn).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIReuseGrid : MonoBehaviour
{
	// The row object; each row gets a copy with a UIReuseScrollViewCell on it or under it.
	public GameObject ItemPrefab;
	public UIReuseScrollView CacheScrollView;

	List<IReuseCellData> mDatas = new List<IReuseCellData>();
	List<GameObject> mCells = new List<GameObject>();

	// The row objects made so far (rows beyond the data are inactive).
	public GameObject[] CacheObjList
	{
		get
		{
			mCells.RemoveAll(delegate(GameObject go) { return go == null; });
			return mCells.ToArray();
		}
	}

	void Awake()
	{
		if (CacheScrollView == null) CacheScrollView = NGUITools.FindInParents<UIReuseScrollView>(gameObject);
	}

	// Starts over with these rows (none when null).
	public void InitData(List<IReuseCellData> datas = null)
	{
		mDatas = (datas != null) ? new List<IReuseCellData>(datas) : new List<IReuseCellData>();
		UpdateAllCellData();
	}

	// update: show the new row now.
	public void AddItem(IReuseCellData data, bool update)
	{
		mDatas.Add(data);
		if (update) UpdateCell(mDatas.Count - 1);
	}

	public void ClearItem(bool resetPosition = false)
	{
		mDatas.Clear();
		UpdateAllCellData();
		if (resetPosition && CacheScrollView != null) CacheScrollView.ResetPosition();
	}

	// Every row object shows its data again; unused ones are hidden.
	public void UpdateAllCellData()
	{
		mCells.RemoveAll(delegate(GameObject go) { return go == null; });
		for (int i = 0; i < mCells.Count || i < mDatas.Count; ++i) UpdateCell(i);
	}

	// The row object for data index i (made when missing) shows that data, or hides when there is none.
	void UpdateCell(int i)
	{
		while (mCells.Count <= i && i < mDatas.Count && ItemPrefab != null)
		{
			GiveRowScript();
			mCells.Add(NGUITools.AddChild(gameObject, ItemPrefab));
		}
		if (i >= mCells.Count || mCells[i] == null) return;
		GameObject go = mCells[i];
		if (i >= mDatas.Count)
		{
			go.SetActive(false);
			return;
		}
		go.SetActive(true);
		UIReuseScrollViewCell[] cells = go.GetComponentsInChildren<UIReuseScrollViewCell>(true);
		if (cells.Length > 0) cells[0].UpdateData(mDatas[i]);
	}

	// The scene's ItemPrefab carries its row script. A placeholder prefab carries none: it gets the row script that
	// the script holding this grid names beside it (a field of a UIReuseScrollViewCell type, or an array or list of one).
	void GiveRowScript()
	{
		if (ItemPrefab.GetComponentsInChildren<UIReuseScrollViewCell>(true).Length > 0) return;
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (UnityEngine.Object owner in FindObjectsOfType(typeof(MonoBehaviour)))
		{
			FieldInfo[] fields = owner.GetType().GetFields(all);
			if (!Array.Exists(fields, delegate(FieldInfo f) { return f.FieldType == typeof(UIReuseGrid) && ReferenceEquals(f.GetValue(owner), this); }))
				continue;
			foreach (FieldInfo f in fields)
			{
				Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
				if (typeof(UIReuseScrollViewCell).IsAssignableFrom(t) && !t.IsAbstract)
				{
					ItemPrefab.AddComponent(t);
					return;
				}
			}
		}
	}
}
