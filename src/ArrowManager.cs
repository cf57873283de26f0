/*
 * Pools Arrow objects under m_ShowRoot. GetEmpty returns the first inactive arrow or adds a new
 * prefab instance, which stays in the list for good. An arrow counts as taken only once SetArrow
 * activates it, so CreateArrow must follow GetEmpty. Clear disables active arrows but keeps them
 * pooled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrowManager : MonoBehaviour {
      public Transform m_ShowRoot;
    public GameObject m_Prefab;
    List<Arrow> arrowList = new List<Arrow>();

    public Arrow GetEmpty()//world_arrow_empty
    {
        for (int i = 0; i < arrowList.Count; ++i)
        {
            if (arrowList[i].m_IsActive == false)
                return arrowList[i];
        }

        GameObject Go = NGUITools.AddChild(m_ShowRoot.gameObject, m_Prefab);
        Arrow script = Go.GetComponent<Arrow>();
        arrowList.Add(script);
        return script;
    }

    public void CreateArrow(AttackData data)//world_arrow_create
    {
        Arrow script = GetEmpty();

        script.SetArrow(data);
    }

    public void Clear()//world_arrow_clear
    {
        for (int i = 0; i < arrowList.Count; ++i)
        {
            if (arrowList[i].m_IsActive == true)
                arrowList[i].Disable();
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
