// Stand-in for the app store behind the project's StorePlugin (no store SDK is named in the code): every purchase and
// restore is answered as not paid (onFailed), unless a test sets answerPaid, when they are answered as paid; a restore
// gives back the products bought from it.
using System;
using System.Collections.Generic;

public static class StoreService
{
	// Only a test may set this.
	public static bool answerPaid = false;
	static readonly List<string> bought = new List<string>();

	// onSuccess gets the product id; onFailed gets the reason.
	public static void Purchase(string productId, Action<string> onSuccess, Action<string> onFailed)
	{
		if (answerPaid)
		{
			if (!bought.Contains(productId)) bought.Add(productId);
			if (onSuccess != null) onSuccess(productId);
		}
		else if (onFailed != null) onFailed("purchase of " + productId + " not paid");
	}

	// onSuccess gets the products bought.
	public static void Restore(Action<string[]> onSuccess, Action onFailed)
	{
		if (answerPaid) { if (onSuccess != null) onSuccess(bought.ToArray()); }
		else if (onFailed != null) onFailed();
	}
}
