/*
 * Sort shifts the sortingOrder of every UIPanel under this object, inactive ones included, by
 * m_CurSortOrder; it is no Unity callback, so it runs only when called.
 */
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class UIPanelSortOrderController : MonoBehaviour
{
	public int m_CurSortOrder;
	public void Sort()
	{
		UIPanel[] renderer = base.gameObject.GetComponentsInChildren<UIPanel>(true);
        if (renderer != null)
        {
            foreach (UIPanel r in renderer)
            {
            	if(r != null)
            	{
                    // Adds to the existing order, so calling Sort twice applies the offset twice.
                    r.sortingOrder += m_CurSortOrder;;
            	}
            }
        }
	}
}
