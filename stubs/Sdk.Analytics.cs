// Stand-in for Unity Analytics (UnityEngine.Analytics): a transaction is printed.
using System;
using System.Globalization;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Only prints; Unity Analytics sends the event and returns a result.
        /// </summary>
        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Console.WriteLine("[Analytics] transaction " + productId + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency
                + (receiptPurchaseData != null ? " receipt " + receiptPurchaseData : ""));
        }
    }
}
