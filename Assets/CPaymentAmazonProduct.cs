/*
 * Amazon store product data: it adds a small icon URL and a product type string to the shared
 * CPaymentProduct fields.
 */
using System;

public class CPaymentAmazonProduct : CPaymentProduct
{
	//=======================================================================================================================
	// public data members
	//=======================================================================================================================
    public string SmallIconUrl;
    public string Type;
}
