// Stand-in for NGUI's NGUITools: adding children under a widget, layers, and looking up parents and cameras.
using UnityEngine;

public static class NGUITools
{
	// A new empty child of parent, on parent's layer.
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	// A copy of prefab made a child of parent: local position zero, no rotation, unit scale, parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// t and every object under it move to the layer.
	public static void SetChildLayer(Transform t, int layer)
	{
		if (t == null) return;
		t.gameObject.layer = layer;
		for (int i = 0; i < t.childCount; ++i) SetChildLayer(t.GetChild(i), layer);
	}

	// The first T on go or one of its parents; null when there is none.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return (go == null) ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}

	// The camera that draws the layer: one on an object of that layer, else the main camera.
	public static Camera FindCameraForLayer(int layer)
	{
		Camera main = Camera.main;
		if (main != null && main.gameObject.layer == layer) return main;
		Camera cam = Object.FindObjectOfType(typeof(Camera)) as Camera;
		if (cam != null && cam.gameObject.layer == layer) return cam;
		return main;
	}
}
