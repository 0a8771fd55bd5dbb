using UnityEngine;

/// <summary>
/// Counts for one consumable, split between items earned from ads (free) and paid items.
/// </summary>
public class ShopItemInfo
{
    public string ItemIndex;
    public string ItemName;
    public int nOriginItemCount;    // 원래 가지고 있는 아이템 개수
    public bool isReusingItem;      // 1판에 한번만 사용광고 보여주는 아이템
    public bool isUsingItemGame;    // 게임중에 아이템 사용 여부(isReusingItem 일때만 사용)
    public bool isUsingItemRelay;   // 같은 스테이지에서 계속 게임 요청시 사용 (신규회원 소생기능 처럼)
    public int nFreeItemCount;      // 광고로 얻는 아이템 개수
    public int nPaidItemCount;      // 유료 아이템 개수
    public int nUseFreeItemCount;   // 사용할 아이템 중 광고로 얻은 아이템 개수
    public int nUsePaidItemCount;   // 사용할 아이템 중 유료 아이템 개수

    public void Init()
    {
        nOriginItemCount = 0;
        isUsingItemGame = false;
        isUsingItemRelay = false;
        nFreeItemCount = 0;
        nPaidItemCount = 0;
        nUseFreeItemCount = 0;
        nUsePaidItemCount = 0;
    }

    /// <summary>
    /// Ownership depends only on the original count, not on the free or paid counts.
    /// </summary>
    public bool HaveItem()
    {
        return (nOriginItemCount > 0);
    }

    public bool UsePaidItem()
    {
        // True only when the item is owned and some paid units are set aside for use.
        return (HaveItem() && nUsePaidItemCount > 0);
    }
};
