/// <summary>
/// Abstract purchase record that holds its own identifier, the purchased product's identifier, and
/// a reference to the CPaymentProduct object.
/// </summary>
public abstract class CPaymentTransaction
{
	//=======================================================================================================================
	// public data members
	//=======================================================================================================================
	public string Identifier;
	public string ProductIdentifier;
	public CPaymentProduct Product;
}
