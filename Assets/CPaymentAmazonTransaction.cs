/// <summary>
/// Amazon purchase record that extends CPaymentTransaction with a type, a token, and subscription
/// start and end dates, all kept as unparsed strings.
/// </summary>
public class CPaymentAmazonTransaction : CPaymentTransaction
{
	//=======================================================================================================================
	// public data members
	//=======================================================================================================================
	public string type;
	public string token;
	public string subscriptionStartDate;
	public string subscriptionEndDate;
}
