/*
 * Hides this object's particle renderers whenever the enclosing NGUI panel is partly transparent,
 * and shows them again once its alpha is exactly 1.
 */
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class PanelAlphaParticleInActive : MonoBehaviour
{
	public UIPanel m_ParentPanel;

	private float m_fCurAlphaValue;
	public ParticleSystem[] m_Particles;
	// Use this for initialization
	void  Start ()
	{
		if(m_ParentPanel==null)
		{
			m_ParentPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		}
		// Overwrites any inspector-assigned array with the ParticleSystems on this object itself,
		// not its children.
		m_Particles = gameObject.GetComponents<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Acts only on frames where alpha changed; the stored value starts at 0, so a panel
		// already at 0 triggers nothing.
		if (m_ParentPanel!=null && m_ParentPanel.alpha != m_fCurAlphaValue)
		{
			m_fCurAlphaValue = m_ParentPanel.alpha;
			if(m_ParentPanel.alpha != 1f)
			{
					for(int i=0;i<m_Particles.Length;i++)
					{
						m_Particles[i].renderer.enabled = false;
					}
			}
			else
			{
					for(int i=0;i<m_Particles.Length;i++)
					{
						m_Particles[i].renderer.enabled = true;
					}
			}
		}
	}
}
