using UnityEngine;

/// <summary>
/// Holds a hero's model shown inside an NGUI window (its child): Init draws the model's renderers
/// in front of the window and runs its animation, Stop halts it; ChangeMaterial draws the model in
/// one material (a hidden hero), ResetMaterial brings its own back.
/// </summary>
public class InGUICharSortingController : MonoBehaviour
{
	public int m_SortingOrder = 10;

	Renderer[] m_Renderers = new Renderer[0];
	Material[] m_OrgMaterials = new Material[0];
	Animator m_Animator;

	public void Init()
	{
		m_Renderers = GetComponentsInChildren<Renderer>(true);
		m_OrgMaterials = new Material[m_Renderers.Length];
		for (int i = 0; i < m_Renderers.Length; i++)
		{
			m_OrgMaterials[i] = m_Renderers[i].material;
			m_Renderers[i].sortingOrder = m_SortingOrder;
		}

		m_Animator = GetComponentInChildren<Animator>();
		if (m_Animator != null)
			m_Animator.speed = 1.0f;
	}

	public void Stop()
	{
		if (m_Animator != null)
			m_Animator.speed = 0.0f;

		m_Animator = null;
		m_Renderers = new Renderer[0];
		m_OrgMaterials = new Material[0];
	}

	public void ChangeMaterial(Material mat)
	{
		for (int i = 0; i < m_Renderers.Length; i++)
		{
			if (m_Renderers[i] != null)
				m_Renderers[i].material = mat;
		}
	}

	public void ResetMaterial()
	{
		for (int i = 0; i < m_Renderers.Length; i++)
		{
			if (m_Renderers[i] != null)
				m_Renderers[i].material = m_OrgMaterials[i];
		}
	}
}
