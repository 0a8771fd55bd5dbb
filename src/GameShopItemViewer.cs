using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The consumables taken into a run: which the player holds, which have been used, and the list of
/// the used ones that the round end reports.
/// </summary>
public class GameShopItemViewer : MonoBehaviour
{
	private List<MyConsumeInfo>		m_listItem	= new List<MyConsumeInfo>();
	private List<string>			m_listUsed	= new List<string>();

	// STARTDASH is 40142001, and the others follow in the enum's order.
	private static string ConsumeIndex(ShopItem.ConsumableItem ci)
	{
		return (40142001 + (int)ci).ToString();
	}

	public void Init()
	{
		m_listItem.Clear();
		m_listUsed.Clear();
	}

	public void SetData(List<MyConsumeInfo> listItem)
	{
		Init();
		if (listItem != null)
			m_listItem.AddRange(listItem);
	}

	/// <summary>
	/// Shows the icon of each item taken (a child named after its ConsumeIndex).
	/// </summary>
	public void Create()
	{
		foreach (Transform child in transform)
			child.gameObject.SetActive(m_listItem.Exists(item => item.ConsumeIndex == child.name && item.Amount > 0));
	}

	public bool HaveShopItem(ShopItem.ConsumableItem ci)
	{
		string szIndex = ConsumeIndex(ci);
		return m_listItem.Exists(item => item.ConsumeIndex == szIndex && item.Amount > 0);
	}

	public void SetUseShopItem(ShopItem.ConsumableItem ci, bool bUse = true)
	{
		string szIndex = ConsumeIndex(ci);
		if (bUse && !m_listUsed.Contains(szIndex))
			m_listUsed.Add(szIndex);
		else if (!bUse)
			m_listUsed.Remove(szIndex);
		Transform icon = transform.FindChild(szIndex);
		if (icon)
			icon.gameObject.SetActive(!bUse);
	}

	/// <summary>
	/// True when the item has been used in this run.
	/// </summary>
	public bool UseShopItem(ShopItem.ConsumableItem ci)
	{
		return m_listUsed.Contains(ConsumeIndex(ci));
	}

	/// <summary>
	/// The used items as "idx|idx|".
	/// </summary>
	public string GetUseItem()
	{
		string szItems = string.Empty;
		foreach (string szIndex in m_listUsed)
			szItems += szIndex + "|";
		return szItems;
	}

	/// <summary>
	/// Takes the icons away at the end of a run; the used ones stay listed for the round end's report.
	/// </summary>
	public void DestroyAllGameItem()
	{
		foreach (Transform child in transform)
			child.gameObject.SetActive(false);
		m_listItem.Clear();
	}
}
