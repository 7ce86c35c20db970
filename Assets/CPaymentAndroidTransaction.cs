/*
 * Android purchase record that extends CPaymentTransaction with package name, developer payload,
 * purchase time, token, signature and raw JSON, plus a purchase state typed by the Prime31
 * GooglePurchase enum.
 */
using Prime31;

public class CPaymentAndroidTransaction : CPaymentTransaction
{
	//=======================================================================================================================
	// public data members
	//=======================================================================================================================
	public string PackageName;
	public string DeveloperPayload;
	public long PurchaseTime;
	public GooglePurchase.GooglePurchaseState State;
	public string Token;
	public string Signature;
	public string OriginalJson;
}
