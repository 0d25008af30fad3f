// Stand-in for the in-app store behind PaymentController.purchase: no store can be reached here,
// so every purchase answers unpaid and nothing is granted.
using UnityEngine;

public static class PaymentController
{
	public static void purchase (string sku)
	{
		Debug.Log ("store: " + sku + " not paid, nothing granted");
	}
}
