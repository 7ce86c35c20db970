// Stands in for the parser of the JSON library that JSONArray.cs (Assets/SimpleJSON) belongs to.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// Reads JSON text into nodes. Empty text gives null; words and numbers outside quotes are kept as text.
	/// </summary>
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON) || aJSON.Trim().Length == 0)
				return null;
			int pos = 0;
			JSONNode node = ParseValue(aJSON, ref pos);
			SkipSpace(aJSON, ref pos);
			// Text after the first value throws here; SimpleJSON's own parser ignores what follows
			// the closed root.
			if (pos < aJSON.Length)
				throw new FormatException("JSON: unexpected '" + aJSON[pos] + "' at " + pos);
			return node;
		}

		private static void SkipSpace(string aText, ref int aPos)
		{
			while (aPos < aText.Length && char.IsWhiteSpace(aText[aPos]))
				aPos++;
		}

		private static void Expect(string aText, ref int aPos, char aChar)
		{
			SkipSpace(aText, ref aPos);
			if (aPos >= aText.Length || aText[aPos] != aChar)
				throw new FormatException("JSON: '" + aChar + "' expected at " + aPos);
			aPos++;
		}

		private static JSONNode ParseValue(string aText, ref int aPos)
		{
			SkipSpace(aText, ref aPos);
			if (aPos >= aText.Length)
				throw new FormatException("JSON: value expected at " + aPos);
			char c = aText[aPos];
			if (c == '{')
			{
				aPos++;
				JSONClass obj = new JSONClass();
				SkipSpace(aText, ref aPos);
				if (aPos < aText.Length && aText[aPos] == '}')
				{
					aPos++;
					return obj;
				}
				while (true)
				{
					SkipSpace(aText, ref aPos);
					// A key must be a quoted string here, while SimpleJSON's own parser also takes
					// a bare word before the colon as a key.
					if (aPos >= aText.Length || aText[aPos] != '"')
						throw new FormatException("JSON: key expected at " + aPos);
					string key = ParseString(aText, ref aPos);
					Expect(aText, ref aPos, ':');
					obj.Add(key, ParseValue(aText, ref aPos));
					SkipSpace(aText, ref aPos);
					if (aPos < aText.Length && aText[aPos] == ',')
					{
						aPos++;
						continue;
					}
					Expect(aText, ref aPos, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				aPos++;
				JSONArray arr = new JSONArray();
				SkipSpace(aText, ref aPos);
				if (aPos < aText.Length && aText[aPos] == ']')
				{
					aPos++;
					return arr;
				}
				while (true)
				{
					arr.Add(null, ParseValue(aText, ref aPos));
					SkipSpace(aText, ref aPos);
					if (aPos < aText.Length && aText[aPos] == ',')
					{
						aPos++;
						continue;
					}
					Expect(aText, ref aPos, ']');
					return arr;
				}
			}
			if (c == '"')
				return new JSONData(ParseString(aText, ref aPos));

			// A bare word or number runs to the next separator.
			int start = aPos;
			while (aPos < aText.Length && ",:]}[{\"".IndexOf(aText[aPos]) < 0 && !char.IsWhiteSpace(aText[aPos]))
				aPos++;
			if (aPos == start)
				throw new FormatException("JSON: unexpected '" + c + "' at " + aPos);
			return new JSONData(aText.Substring(start, aPos - start));
		}

		// Starts on the opening quote and leaves aPos after the closing one.
		private static string ParseString(string aText, ref int aPos)
		{
			StringBuilder sb = new StringBuilder();
			aPos++;
			while (true)
			{
				if (aPos >= aText.Length)
					throw new FormatException("JSON: unterminated string");
				char c = aText[aPos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				if (aPos >= aText.Length)
					throw new FormatException("JSON: unterminated string");
				char e = aText[aPos++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (aPos + 4 > aText.Length)
							throw new FormatException("JSON: bad \\u escape at " + aPos);
						sb.Append((char)int.Parse(aText.Substring(aPos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						aPos += 4;
						break;
					default: sb.Append(e); break;
				}
			}
		}
	}
}
