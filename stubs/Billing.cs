// Stand-in for the billing store plug-in. A purchase answers unpaid and never calls back; only a
// test's own call may set paid, and then the store sends PurchaseSuccessful(product) to the
// buyer's object, as a store plug-in does.
using UnityEngine;

public static class InAppStore
{
	public static bool paid;

	public static void Purchase (string product, string buyerObject)
	{
		Debug.Log ("Store: purchase of " + product + " asked");
		if (paid)
			GameObject.Find (buyerObject).SendMessage ("PurchaseSuccessful", product);
		else
			Debug.Log ("Store: unpaid");
	}
}
