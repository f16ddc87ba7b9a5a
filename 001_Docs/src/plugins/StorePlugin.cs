using System.Collections;
using UnityEngine;

// In-app purchases: hears MessageBuyIAP and MessageOnRestoreIAP on "ui", asks the store, and tells the game the
// answer with MessageBuySuccessIAP / MessageBuyCanceledIAP / MessageBuyFailedIAP and
// MessageOnRestoreSuccessIAP / MessageOnRestoreFailedIAP. Like a real store it answers on a later frame, after every
// listener of the request (the GUI shows its progress dialog) has had it.
public class StorePlugin : MonoBehaviour
{
	void Awake()
	{
		Messenger.instance.Listen("ui", this);
	}

	void _BuyIAP(MessageBuyIAP msg)
	{
		StartCoroutine(_Purchase(msg.item));
	}

	IEnumerator _Purchase(string item)
	{
		yield return null;
		D.Log("[Store plugin] purchase of " + item + " started");
		StoreService.Purchase(item, OnPurchaseSucceeded, OnPurchaseFailed);
	}

	void _OnRestoreIAP(MessageOnRestoreIAP msg)
	{
		StartCoroutine(_Restore());
	}

	IEnumerator _Restore()
	{
		yield return null;
		D.Log("[Store plugin] restore started");
		StoreService.Restore(OnRestoreSucceeded, OnRestoreFailed);
	}

	void OnPurchaseSucceeded(string item)
	{
		D.Log("[Store plugin] purchase of " + item + " succeeded");
		new MessageBuySuccessIAP(item, false);
	}

	void OnPurchaseFailed(string reason)
	{
		D.Log("[Store plugin] purchase failed: " + reason);
		// Any reason containing "cancel", in any letter case, counts as a user cancel. A null or
		// other reason counts as a failure.
		if (reason != null && reason.IndexOf("cancel", System.StringComparison.OrdinalIgnoreCase) >= 0)
			new MessageBuyCanceledIAP();
		else
			new MessageBuyFailedIAP();
	}

	void OnRestoreSucceeded(string[] bought)
	{
		D.Log("[Store plugin] restore succeeded");
		// Each restored item is reported as a purchase, passing true where a fresh purchase passes
		// false. These all come before the restore-success message.
		foreach (string item in bought)
			new MessageBuySuccessIAP(item, true);
		new MessageOnRestoreSuccessIAP();
	}

	void OnRestoreFailed()
	{
		D.Log("[Store plugin] restore failed");
		new MessageOnRestoreFailedIAP();
	}
}
