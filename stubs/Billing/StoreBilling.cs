// Stand-in for the app store's billing (the native side MinNativeMgr's market calls reach): there is no store on this host, so a purchase answers not paid, unless a test's own call has set Paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StoreBilling
{
	// Set only by a test's own call: the store then takes the payment.
	public static bool Paid;

	// Paid purchases not consumed yet, each as the store reports it: "receipt json*signature*purchase token".
	static readonly List<string> unconsumed = new List<string>();

	public static void Buy(string productId, string payload)
	{
		if (!Paid)
		{
			Answer("GoogleBillingResult_Fail", "1001");
			return;
		}
		string token = Guid.NewGuid().ToString("N");
		string receipt = "{\"orderId\":\"" + token + "\",\"productId\":\"" + productId + "\",\"developerPayload\":\"" + payload + "\",\"purchaseToken\":\"" + token + "\"}";
		string purchase = receipt + "*standin*" + token;
		unconsumed.Add(purchase);
		Answer("GoogleBillingResult_Success", purchase);
	}

	// The store lists the first purchase not consumed yet, "[]" when there is none.
	public static void ConsumeList()
	{
		Answer("GoogleBilling_ConsumeList", unconsumed.Count == 0 ? "[]" : unconsumed[0]);
	}

	public static void Consume(string purchaseToken)
	{
		unconsumed.RemoveAll(p => p.EndsWith("*" + purchaseToken));
	}

	// The native side answers with a message to the manager's object (UnitySendMessage).
	static void Answer(string method, string value)
	{
		GameObject.Find("MinNativeManager").SendMessage(method, value);
	}
}
