using UnityEngine;

/// <summary>
/// The base of list rows in a clipped panel: UpdateBound tells whether the row lies inside the panel's
/// clip area, so that a row loads its pictures only once it is seen.
/// </summary>
public class ForceClippingByArea : MonoBehaviour
{
	protected bool bInBox = false;

	protected void UpdateBound()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || panel.clipRange.z <= 0f || panel.clipRange.w <= 0f)
		{
			bInBox = true;
			return;
		}
		Vector3 vPos = panel.transform.InverseTransformPoint(transform.position);
		bInBox = Mathf.Abs(vPos.x - panel.clipRange.x) <= panel.clipRange.z * 0.5f
			&& Mathf.Abs(vPos.y - panel.clipRange.y) <= panel.clipRange.w * 0.5f;
	}
}
