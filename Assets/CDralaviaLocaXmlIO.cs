using System;
using System.Collections.Generic;
using Dralavia.Xml;

/// <summary>
/// The loca Xml files and their reader. A file holds one element per text id, with one child per
/// language:
/// &lt;loca&gt;&lt;text id="7272"&gt;&lt;eng&gt;...&lt;/eng&gt;&lt;ger&gt;...&lt;/ger&gt;&lt;/text&gt;...&lt;/loca&gt;
/// The files are read in the order they were added.
/// </summary>
public static class CDralaviaLocaXmlIO
{
	private static List<string> s_AdditionalXmlPaths = new List<string>();

	// adds a file to read; must be called before the language is set
	public static void AddAdditionalXmlPath(string aPath)
	{
		if (!s_AdditionalXmlPaths.Contains(aPath))
		{
			s_AdditionalXmlPaths.Add(aPath);
		}
	}

	public static List<string> XmlPaths
	{
		get
		{
			return new List<string>(s_AdditionalXmlPaths);
		}
	}

	/// <summary>
	/// Adds the texts of that language, or in English where a text lacks it, from the document to
	/// aTexts (a later file wins) and tells whether the document gave any text.
	/// </summary>
	public static bool ReadXml(XmlDocument aDocument, string aLanguage, Dictionary<int, string> aTexts)
	{
		bool hasText = false;
		foreach (XmlNode textNode in aDocument.DocumentElement.ChildNodes)
		{
			XmlElement textElement = textNode as XmlElement;
			if (textElement == null || textElement.Name != "text")
			{
				continue;
			}

			int id = int.Parse(textElement.GetAttributeSafe("id"));
			string text = null;
			foreach (XmlNode languageNode in textElement.ChildNodes)
			{
				// a text not held in the language is read in English ("eng")
				if (languageNode is XmlElement && (languageNode.Name == aLanguage || (languageNode.Name == "eng" && text == null)))
				{
					text = languageNode.Text;
				}
			}
			if (text != null)
			{
				aTexts[id] = text;
				hasText = true;
			}
		}
		return hasText;
	}
}
