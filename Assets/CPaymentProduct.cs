/// <summary>
/// Store-independent product description with an identifier, a title, a description and a
/// display-ready price string; store subclasses add their own fields.
/// </summary>
public class CPaymentProduct
{
	//=======================================================================================================================
	// public data members
	//=======================================================================================================================
    public string Identifier;
    public string Title;
    public string Description;
    public string FormattedPrice;
}
