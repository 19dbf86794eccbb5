using System;
using StandIn;
using UnityEngine;
using ZenvoTor.IAP.CafeBazaar.Test;

namespace Example
{
    /// <summary>
    /// The in-app purchase test scene: a CafeTester sets Unity IAP up with the Bazaar store's
    /// module; then its button is pressed. Prints what the store and the listener report.
    /// </summary>
    public static class IapFlow
    {
        public static CafeTester Build()
        {
            return new GameObject("CafeTester").AddComponent<CafeTester>();
        }

        public static void Run()
        {
            Build();
            Host.Frames(3);
            foreach (string line in Host.Logs) Console.WriteLine("Log: " + line);
            Console.WriteLine("Button pressed: " + Host.TapGui("button"));
            Host.Frames(3);
            Console.WriteLine("Store bridge initialized: " + ZenvoTor.IAP.CafeBazaar.CafeBazaar.Instance.IsInitialized() + ", logs after the press: " + (Host.Logs.Count - 2));
        }
    }
}
