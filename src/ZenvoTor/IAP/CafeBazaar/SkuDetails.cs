/*
 * Product listing fields that JsonUtility fills from the store's details JSON.
 */
using System;

namespace ZenvoTor.IAP.CafeBazaar
{
    [Serializable]
    public class SkuDetails
    {
        public string productId;
        public string price;
        public string title;
        public string description;
    }
}
