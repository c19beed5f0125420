/*
 * Sends a click to one of two end actions chosen by Function: giftManager's EndGift or
 * ShopManager's EndPurchase coroutine.
 */
using UnityEngine;

public class MyCustomButton : MonoBehaviour
{
    public enum function { endGift, endPurchase }
    public function Function;
    public GiftManager giftManager;

    void OnClick()
    {
        if (Function == function.endGift)
            giftManager.EndGift();
        if (Function == function.endPurchase)
            ShopManager.instance.StartCoroutine("EndPurchase");
    }
}
