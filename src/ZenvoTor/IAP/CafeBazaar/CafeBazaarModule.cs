/*
 * Registers the Bazaar store adapter under the name CafeBazaar when Unity IAP configures its
 * modules.
 */
using UnityEngine.Purchasing.Extension;

namespace ZenvoTor.IAP.CafeBazaar
{
    public class CafeBazaarModule : AbstractPurchasingModule
    {
        public override void Configure()
        {
            RegisterStore("CafeBazaar", new CafeBazaarStore());
        }
    }
}
