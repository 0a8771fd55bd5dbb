/*
 * Keeps one shared store of six consumable shop items. Start creates each ShopItemInfo and files
 * the same object under its enum name and under its item index, so a change made through either
 * table shows in both. SetData then loads owned amounts by index. HaveShopItem, SetUseShopItem and
 * UseShopItem look items up by enum name. Start must run before any of these, or the tables are
 * empty.
 */
using System.Collections;
using UnityEngine;

public class ShopItemManager : MonoBehaviour
{
    private static ShopItemManager sInstance = null;
    /// <summary>
    /// Uses the stored instance, or else one found in the scene, or else a new GameObject with the
    /// component added.
    /// </summary>
    public static ShopItemManager GetInstance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType(typeof(ShopItemManager)) as ShopItemManager;
            }

            if (sInstance == null)
            {
                GameObject go = new GameObject("ShopItemManager");
                sInstance = go.AddComponent<ShopItemManager>();
            }

            return sInstance;
        }
    }

    private void OnApplicationQuit()
    {	
        sInstance = null;
    }

	GameManager m_gameManager;

	Hashtable m_htShopItemInfo = new Hashtable();
	Hashtable m_htShopItemInfoIndex = new Hashtable();

	void Start ()
	{
		// When another manager was already found, that one stays the shared instance.
		if(sInstance == null)
		{
			sInstance = this;
		}

		m_gameManager = GameManager.GetInstance;
        MyConsumeInfo[] consumeInfo = UserInfoManager.GetInstance.userinfoCollection.ItemInfo;
        // Each i from 0 to 5 must equal one ConsumableItem value handled by a case. Otherwise
        // itemName stays empty and ItemIndex null.
        for (int i = 0; i < 6; i++ )
        {
            ShopItemInfo newShopItem = new ShopItemInfo();
            string itemName = string.Empty;

            switch (i)
            {
                case (int)ShopItem.ConsumableItem.STARTDASH:
                    itemName = ShopItem.ConsumableItem.STARTDASH.ToString();
                    newShopItem.ItemIndex = "40142001";
                    break;

                case (int)ShopItem.ConsumableItem.LASTDASH:
                    itemName = ShopItem.ConsumableItem.LASTDASH.ToString();
                    newShopItem.ItemIndex = "40142002";
                    break;

                case (int)ShopItem.ConsumableItem.SHIELD:
                    itemName = ShopItem.ConsumableItem.SHIELD.ToString();
                    newShopItem.ItemIndex = "40142003";
                    // Only SHIELD and WING are marked reusing items.
                    newShopItem.isReusingItem = true;
                    break;

                case (int)ShopItem.ConsumableItem.CHANGECHAR:
                    itemName = ShopItem.ConsumableItem.CHANGECHAR.ToString();
                    newShopItem.ItemIndex = "40142004";
                    break;

                case (int)ShopItem.ConsumableItem.WING:
                    itemName = ShopItem.ConsumableItem.WING.ToString();
                    newShopItem.ItemIndex = "40142005";
                    newShopItem.isReusingItem = true;
                    break;

                case (int)ShopItem.ConsumableItem.DOUBLEPETEXP:
                    itemName = ShopItem.ConsumableItem.DOUBLEPETEXP.ToString();
                    newShopItem.ItemIndex = "40142006";
                    break;
            }

            newShopItem.ItemName = itemName;
            m_htShopItemInfo.Add(itemName, newShopItem);
            m_htShopItemInfoIndex.Add(newShopItem.ItemIndex, newShopItem);
        }      
	}

    public void Init()
    {
        // Resets only the counts and usage flags. Names, indices and isReusingItem stay as set in
        // Start.
        foreach (string item in m_htShopItemInfo.Keys)
        {
            (m_htShopItemInfo[item] as ShopItemInfo).Init();
        }
    }

	public void SetData()
	{
		UserInfo m_curInfo = UserInfoManager.GetInstance.userinfoCollection.UserInfo[0];
        MyConsumeInfo[] consumeInfo = UserInfoManager.GetInstance.userinfoCollection.ItemInfo;

        ShopItemInfo item = null;
        for (int i = 0; i < consumeInfo.Length; i++)
        {
            // Each ConsumeIndex must be one of the six indices registered in Start, otherwise item
            // is null here.
            item = m_htShopItemInfoIndex[consumeInfo[i].ConsumeIndex] as ShopItemInfo;
            item.nOriginItemCount = consumeInfo[i].Amount;
            // The whole owned amount counts as paid, and the free count is zeroed.
            item.nPaidItemCount = consumeInfo[i].Amount;
            item.nFreeItemCount = 0;
        }        
	}

    // ---------- 아이템 사용 관련 함수 ----------
    public bool HaveShopItem(ShopItem.ConsumableItem ci)
    {
        // ci.ToString() matches the names used as keys in Start.
        ShopItemInfo item = m_htShopItemInfo[ci.ToString()] as ShopItemInfo;
        if (item == null)
        {
            return false;
        }

        if (item.HaveItem())
        {
            return true;
        }

        return false;
    }

    public void SetUseShopItem(ShopItem.ConsumableItem ci, bool value = true)
    {
        ShopItemInfo item = m_htShopItemInfo[ci.ToString()] as ShopItemInfo;
        if (item == null)
        {
            return;
        }
        item.isUsingItemGame = value;
    }

    /// <summary>
    /// Returns the usage flag from SetUseShopItem and doesn't change any counts.
    /// </summary>
    public bool UseShopItem(ShopItem.ConsumableItem ci)
    {
        ShopItemInfo item = m_htShopItemInfo[ci.ToString()] as ShopItemInfo;
        if (item == null)
        {
            return false;
        }

        if (item.isUsingItemGame)
		{
			return true;
		}

		return false;
    }
}
