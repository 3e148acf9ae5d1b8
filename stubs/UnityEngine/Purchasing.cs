// Stand-in for the app store's billing, written for this project: it sells nothing. A purchase is
// refused unless a test's own call has set that product paid; nothing goes on the network.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static readonly HashSet<string> paid = new HashSet<string>();

        /// <summary>For a test's own call only: the product's purchases are paid from now on.</summary>
        public static void SetPaid(string productId) { paid.Add(productId); }

        internal static void Reset() { paid.Clear(); }

        /// <summary>Calls back the purchase when the product is paid; else prints the refusal and calls nothing.</summary>
        public static void Buy(string productId, Action purchased)
        {
            if (!paid.Contains(productId))
            {
                Console.WriteLine("  purchase refused: " + productId);
                return;
            }
            purchased();
        }
    }
}
