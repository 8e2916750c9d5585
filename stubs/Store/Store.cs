// Stand-in for the app store's in-app billing (the store/carrier payment SDK behind AndroidManager.Pay). No store can be reached:
// every purchase answers unpaid (the callback gets false). Only the tests (Game.Tests) can set bPay to have purchases paid.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Game.Tests")]

public static class Store
{
    internal static bool bPay = false;

    public static void Pay(string productId, Action<bool> callback)
    {
        Debug.Log("Store: " + productId + (bPay ? " paid" : " unpaid"));
        callback(bPay);
    }
}
