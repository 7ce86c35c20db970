/*
 * Adds no data of its own; its three constructors pass the message and inner exception to
 * Exception unchanged.
 */
using System;

public class EDralaviaLanguageNotFound : Exception
{
	public EDralaviaLanguageNotFound()
	{
	}

	public EDralaviaLanguageNotFound(string message)
		: base(message)
	{
	}

	public EDralaviaLanguageNotFound(string message, Exception inner)
		: base(message, inner)
	{
	}
}
