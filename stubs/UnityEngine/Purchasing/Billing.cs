// Stands in for the store's billing service. Nothing is ever paid here: every purchase answers
// unpaid, a restore gives back nothing and the store lists no prices. Only a test's own call can
// approve a purchase, by setting approveNext just before it.
using System;

namespace UnityEngine.Purchasing
{
    public static class Billing
    {
        // Set by a test to let the next purchase through; cleared by that purchase.
        public static bool approveNext;

        // The store's price text for a product; none here.
        public static string GetPrice(string _productId)
        {
            return null;
        }

        // Answers through _onDone: true when paid.
        public static void Purchase(string _productId, Action<bool> _onDone)
        {
            bool paid = approveNext;
            approveNext = false;
            Debug.Log("[billing] " + _productId + (paid ? " paid (approved by a test)" : " unpaid"));
            _onDone(paid);
        }

        // Answers through _onDone with the products bought before: none here.
        public static void Restore(Action<string[]> _onDone)
        {
            Debug.Log("[billing] restore: nothing to restore");
            _onDone(new string[0]);
        }
    }
}
