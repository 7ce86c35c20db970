/*
 * Android store product data that adds only a product type string to the shared CPaymentProduct
 * fields.
 */
using System;

public class CPaymentAndroidProduct : CPaymentProduct
{
	//=======================================================================================================================
	// public data members
	//=======================================================================================================================
    public string Type;
}
