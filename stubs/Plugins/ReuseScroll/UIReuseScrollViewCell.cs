// Stand-in for the NGUI reuse-scroll add-on: a row object of a UIReuseGrid, refilled with whatever data it shows next.
using UnityEngine;

public abstract class UIReuseScrollViewCell : MonoBehaviour
{
	public abstract void UpdateData(IReuseCellData cellData);
}
