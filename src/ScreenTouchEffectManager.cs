/*
 * Spawns a pooled "ScreenTouch" effect at the world point under each primary mouse-button press.
 * LateUpdate asks GetEmptyEffect for an inactive effect, which creates and parents a new one only
 * when none is free, then activates and moves it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenTouchEffectManager : MonoBehaviour {

    List<GameObject> effectList = new List<GameObject>();

	public GameObject GetEmptyEffect()
	{
        // The list only grows, so inactive effects are reused before any new one is instantiated.
        for (int i = 0; i < effectList.Count; ++i)
        {
            if (!effectList[i].activeSelf)
                return effectList[i];
        }
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("ScreenTouch"));
        if (go != null)
        {
            Transform trans = go.transform;
            // New effects start at the manager's local origin with identity rotation and unit
            // scale.
            trans.parent = this.gameObject.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }
        effectList.Add(go);
        return go;
	}
	// Update is called once per frame
	void LateUpdate () {
		if(Input.GetMouseButtonDown(0))
		{
            GameObject go = this.GetEmptyEffect();
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (go != null)
            {
                go.SetActive(true);
                go.transform.position = pos;
            }
		}		
	}   
}
