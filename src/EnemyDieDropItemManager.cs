using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item icons that pop out where an enemy dies. Each one is a copy of a template sprite
/// showing the material's icon, removed after m_ShowTime seconds or by Clear.
/// </summary>
public class EnemyDieDropItemManager : MonoBehaviour
{
	private UISprite m_DropItemTemplate;

	private List<GameObject> m_DropItems = new List<GameObject>();
	private List<float> m_LeftTimes = new List<float>();

	public float m_ShowTime = 1.5f;

	/// <summary>The widget id of the template sprite.</summary>
	protected virtual int TemplateId { get { return 16502; } }

	public void InitGUI()
	{
		m_DropItemTemplate = NGUI_IDManager.FindInID<UISprite>(TemplateId);
		m_DropItemTemplate.gameObject.SetActive(false);
	}

	public void CreateEnemyDieDropItem(DropItemType type, int itemIndex, Vector3 position)
	{
		GameObject obj = (GameObject)Instantiate(m_DropItemTemplate.gameObject);
		Transform tr = obj.transform;
		tr.parent = m_DropItemTemplate.transform.parent;
		tr.position = position;
		obj.SetActive(true);

		MaterialItemTable mit = Main.st_GameTableManager.Find_MIT_Table(itemIndex);
		if (mit != null)
		{
			obj.GetComponent<UISprite>().spriteName = mit.m_IconName;
		}

		m_DropItems.Add(obj);
		m_LeftTimes.Add(m_ShowTime);
	}

	public void Clear()
	{
		for (int i = 0; i < m_DropItems.Count; i++)
		{
			Destroy(m_DropItems[i]);
		}
		m_DropItems.Clear();
		m_LeftTimes.Clear();
	}

	void Update()
	{
		for (int i = m_LeftTimes.Count - 1; i >= 0; i--)
		{
			m_LeftTimes[i] -= Time.deltaTime;
			if (m_LeftTimes[i] <= 0f)
			{
				Destroy(m_DropItems[i]);
				m_DropItems.RemoveAt(i);
				m_LeftTimes.RemoveAt(i);
			}
		}
	}
}
