// Stand-in for the in-app store and its billing service, which can't be had here. Billing answers
// unpaid: Buy logs that and credits nothing. Only a test's own call may set Paid.
using System;
using UnityEngine;

public class ShopItem
{
    public string id;
    public string name;
    public int buyCount;
    public int maxCount;
    public int CurrentCount;
}

public static class Shop
{
    public static event Action<ShopItem> onBuySuccess;

    public static bool Paid;

    public static void Buy(ShopItem item)
    {
        if (!Paid)
        {
            Debug.Log("[Shop] Billing: " + item.name + " was not paid");
            return;
        }
        item.CurrentCount += item.buyCount;
        if (onBuySuccess != null)
            onBuySuccess(item);
    }
}
