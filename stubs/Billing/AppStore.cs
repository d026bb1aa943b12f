// Stand-in for the app store (Billing.AppStore): it lists the products the host registers and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
    public static class AppStore
    {
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        static readonly List<string> paid = new List<string>();

        public static void AddProduct(string id, string price)
        {
            prices[id] = price;
        }

        // Null for a product the store does not list.
        public static string Price(string id)
        {
            string price;
            prices.TryGetValue(id, out price);
            return price;
        }

        public static void Buy(string id, Action<bool> answer)
        {
            bool ok = paid.Contains(id);
            Debug.Log("AppStore buy " + id + ": " + (ok ? "paid" : "not paid"));
            answer(ok);
        }

        public static void Restore(Action<string[]> answer)
        {
            Debug.Log("AppStore restore: " + (paid.Count == 0 ? "nothing" : string.Join(", ", paid)));
            answer(paid.ToArray());
        }

        // For tests only: the store answers this product paid from now on.
        public static void MarkPaid(string id)
        {
            if (!paid.Contains(id))
            {
                paid.Add(id);
            }
        }

        // For tests only: no products, nothing paid.
        public static void Reset()
        {
            prices.Clear();
            paid.Clear();
        }
    }
}
