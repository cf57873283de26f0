/*
 * On each enable, sets the material render queue of every active Renderer under this object to
 * m_CurRenderQueue.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;
using System.Runtime.CompilerServices;


public class RenderQueueController : MonoBehaviour
{
	public int m_CurRenderQueue;
	void OnEnable()
	{
		Renderer[] rendererArray = gameObject.GetComponentsInChildren<Renderer>();
		if (rendererArray!=null)
		{
			foreach(Renderer r in rendererArray)
			{
				if (r!=null)
				{
					r.material.renderQueue = m_CurRenderQueue;
				}
			}
		}
	}
}
