/*
 * Purchase record parsed from the store's JSON; ToString writes its public fields back out as
 * JSON.
 */
using System;
using UnityEngine;

namespace ZenvoTor.IAP.CafeBazaar
{
    [Serializable]
    public class PurchaseData
    {
        public string productId;
        public string purchaseToken;

        public override string ToString()
        {
            return JsonUtility.ToJson(this);
        }
    }
}
