/*
 * On enable, draws this object's renderers just in front of or behind an NGUI panel by setting
 * their material render queue one above or below the panel's starting queue. The panel comes from
 * the inspector, an ID lookup or the nearest parent panel, and nothing happens if none is found.
 */
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class RenderQueueModifier : MonoBehaviour
{
	public enum RenderType
	{
		FRONT,
		BACK
	}

	private Renderer[] m_CurRenderArray;
	private int m_iParentRenderQueue;

	public RenderQueueModifier.RenderType m_FrontOrBack = RenderQueueModifier.RenderType.FRONT;

	public UIPanel m_pParentPanel;

	public int m_ParentPanelGUIIndex;

	public int m_CurRenderQueue;

	private float m_fDelayTimer;

	public bool m_NewMaterial;

	private void OnEnable()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		if (this.m_pParentPanel == null)
		{
			// Index 0 skips the ID lookup; a failed lookup falls back to the parent search.
			if (this.m_ParentPanelGUIIndex != 0)
			{
				this.m_pParentPanel = NGUI_IDManager.FindInID<UIPanel>(this.m_ParentPanelGUIIndex);
			}
			if (this.m_pParentPanel == null)
			{
				this.m_pParentPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			}
		}
		if (this.m_pParentPanel == null)
		{
			return;
		}
		// Cached on first use, so renderers added or activated later are not picked up.
		if (this.m_CurRenderArray == null)
		{
			this.m_CurRenderArray = base.GetComponentsInChildren<Renderer>();
		}
		// Reapplies only when the panel's starting queue differs from the last applied one, which
		// begins at 0; e.g. 3000 gives 3001 for FRONT, 2999 for BACK.
		if (this.m_CurRenderArray != null && this.m_iParentRenderQueue != this.m_pParentPanel.startingRenderQueue)
		{
			this.m_iParentRenderQueue = this.m_pParentPanel.startingRenderQueue;
			Renderer[] array = this.m_CurRenderArray;
			for (int i = 0; i < array.Length; i++)
			{
				Renderer cur = array[i];
				if (this.m_FrontOrBack == RenderQueueModifier.RenderType.FRONT)
				{
					this.m_CurRenderQueue = this.m_iParentRenderQueue + 1;
				}
				else
				{
					this.m_CurRenderQueue = this.m_iParentRenderQueue - 1;
				}
				if (cur != null)
				{
					cur.material.renderQueue = this.m_CurRenderQueue;
				}
			}
		}
	}
}
