using System;

/// <summary>
/// Base64 conversion of the framework; an empty or missing string gives no bytes.
/// </summary>
public static class DralaviaConvert
{
	public static byte[] FromBase64String(string aString)
	{
		if (string.IsNullOrEmpty(aString))
		{
			return new byte[0];
		}
		return Convert.FromBase64String(aString);
	}

	public static string ToBase64String(byte[] aBytes)
	{
		return Convert.ToBase64String(aBytes);
	}
}
