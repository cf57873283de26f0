/*
 * On each enable, gives the materials of all child Renderers, inactive ones included,
 * m_CurRenderQueue and resets their sorting order to 0.
 */
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class RenderQueueController2 : MonoBehaviour
{
	public int m_CurRenderQueue;
	void OnEnable()
	{
		Renderer[] rendererArray = gameObject.GetComponentsInChildren<Renderer>(true);
        if (rendererArray != null)
        {
			foreach (Renderer r in rendererArray)
			{
				if(r != null)
				{
					r.material.renderQueue = m_CurRenderQueue;
					r.sortingOrder = 0;
				}
			}
        }
	}
}
