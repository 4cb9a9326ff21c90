// Stand-in for the Prime31 Google Play billing plug-in (namespace Prime31): a plain stand-in
// written from the callers in src/. Billing stays UNPAID: init does nothing, queryInventory and
// purchaseProduct end in failure events raised on a later frame by GoogleIABEventListener, and
// consumeProduct consumes nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    /// <summary>A store purchase; the game reads its product id, receipt and signature.</summary>
    public class GooglePurchase
    {
        public string productId;
        public string originalJson;
        public string signature;
    }

    /// <summary>The billing events.</summary>
    public static class GoogleIABManager
    {
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string> purchaseFailedEvent;

        internal static void RaiseQueryInventoryFailed(string error) { queryInventoryFailedEvent?.Invoke(error); }
        internal static void RaisePurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
    }

    public static class GoogleIAB
    {
        const string Unavailable = "billing is not available";
        static readonly Queue<Action> pending = new Queue<Action>();

        /// <summary>Takes the store's public key and does nothing with it.</summary>
        public static void init(string publicKey) { }

        public static void queryInventory(string[] skus) { Later(() => GoogleIABManager.RaiseQueryInventoryFailed(Unavailable)); }

        /// <summary>Never completes a purchase: purchaseFailedEvent follows on a later frame.</summary>
        public static void purchaseProduct(string sku, string developerPayload) { Later(() => GoogleIABManager.RaisePurchaseFailed(Unavailable)); }

        public static void consumeProduct(string sku) { }

        static void Later(Action a) { lock (pending) pending.Enqueue(a); }

        internal static void RaisePending()
        {
            List<Action> due;
            lock (pending) { due = new List<Action>(pending); pending.Clear(); }
            foreach (Action a in due) a();
        }
    }

    /// <summary>Component on the main camera; each frame it raises the billing events queued since.</summary>
    public class GoogleIABEventListener : MonoBehaviour
    {
        void Update() { GoogleIAB.RaisePending(); }
    }
}
