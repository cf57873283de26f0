using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Floating numbers and short texts over a unit in battle. Each one is a copy of a template label,
/// placed at the unit and removed after m_ShowTime seconds.
/// </summary>
public class DamageNumManager : MonoBehaviour
{
	private UILabel m_DamageNumTemplate;

	private List<GameObject> m_DamageNums = new List<GameObject>();
	private List<float> m_LeftTimes = new List<float>();

	public float m_ShowTime = 1f;

	public void InitGUI()
	{
		m_DamageNumTemplate = NGUI_IDManager.FindInID<UILabel>(16501);
		m_DamageNumTemplate.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the damage a hit did, over the unit that took it.
	/// </summary>
	public void CreateDamageNum(AttackData attackData, double damage, Heron heron)
	{
		CreateLabel(string.Format("{0:N0}", damage), heron);
	}

	/// <summary>
	/// Shows a short text (sleep, reflect, guard, passive names) over a unit.
	/// </summary>
	public void CreateDamageNumETC(string msg, Heron heron)
	{
		CreateLabel(msg, heron);
	}

	public void Clear()
	{
		for (int i = 0; i < m_DamageNums.Count; i++)
		{
			Destroy(m_DamageNums[i]);
		}
		m_DamageNums.Clear();
		m_LeftTimes.Clear();
	}

	private void CreateLabel(string text, Heron heron)
	{
		GameObject obj = (GameObject)Instantiate(m_DamageNumTemplate.gameObject);
		Transform tr = obj.transform;
		tr.parent = m_DamageNumTemplate.transform.parent;
		tr.position = heron.transform.position;
		obj.SetActive(true);
		obj.GetComponent<UILabel>().text = text;

		m_DamageNums.Add(obj);
		m_LeftTimes.Add(m_ShowTime);
	}

	void Update()
	{
		for (int i = m_LeftTimes.Count - 1; i >= 0; i--)
		{
			m_LeftTimes[i] -= Time.deltaTime;
			if (m_LeftTimes[i] <= 0f)
			{
				Destroy(m_DamageNums[i]);
				m_DamageNums.RemoveAt(i);
				m_LeftTimes.RemoveAt(i);
			}
		}
	}
}
