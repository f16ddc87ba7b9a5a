// Stand-in for the app store behind the project's StorePlugin (no store SDK is named in the code): every purchase and
// restore is answered as not paid (onFailed), unless a test sets answerPaid, when they are answered as paid.
using System;

public static class StoreService
{
	// Only a test may set this.
	public static bool answerPaid = false;

	// onSuccess gets the product id; onFailed gets the reason.
	public static void Purchase(string productId, Action<string> onSuccess, Action<string> onFailed)
	{
		if (answerPaid) { if (onSuccess != null) onSuccess(productId); }
		else if (onFailed != null) onFailed("purchase of " + productId + " not paid");
	}

	public static void Restore(Action onSuccess, Action onFailed)
	{
		if (answerPaid) { if (onSuccess != null) onSuccess(); }
		else if (onFailed != null) onFailed();
	}
}
