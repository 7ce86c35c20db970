using System.IO;
using System.Collections.Generic;
using Dralavia.Xml;

/// <summary>
/// The localised texts, by id, in the selected language. Setting Language reads the loca files
/// (CDralaviaLocaXmlIO); Get gives a text formatted with its arguments, and an id that no file
/// holds as "#" and its number.
/// </summary>
public class CDralaviaLocaManager : CSingleton<CDralaviaLocaManager>
{
	private string m_Language = null;
	private Dictionary<int, string> m_Texts = new Dictionary<int, string>();

	public static CDralaviaLocaManager Instance
	{
		get
		{
			return GetInstance();
		}
	}

	/// <summary>
	/// The language code ("eng", "ger", ...). Setting it reads the texts of that language, or in
	/// English where a text lacks it, from every loca file found; throws EDralaviaLanguageNotFound,
	/// and keeps the language before, if files were found but none holds a text in either.
	/// </summary>
	public string Language
	{
		get
		{
			return m_Language;
		}
		set
		{
			Dictionary<int, string> texts = new Dictionary<int, string>();
			bool anyFile = false;
			bool hasText = false;
			foreach (string path in CDralaviaLocaXmlIO.XmlPaths)
			{
				XmlDocument document;
				try
				{
					document = CSingleton<CDralaviaFileLoader>.GetInstance().LoadXmlFile(path);
				}
				catch (FileNotFoundException e)
				{
					CDralaviaDebug.LogWarning("CDralaviaLocaManager: " + e.Message);
					continue;
				}
				anyFile = true;
				hasText |= CDralaviaLocaXmlIO.ReadXml(document, value, texts);
			}

			if (anyFile && !hasText)
			{
				throw new EDralaviaLanguageNotFound("No loca file holds the language " + value);
			}
			m_Language = value;
			m_Texts = texts;
		}
	}

	public string Get(int aLocaId, params object[] aArgs)
	{
		string text;
		if (!m_Texts.TryGetValue(aLocaId, out text))
		{
			return "#" + aLocaId;
		}
		if (aArgs != null && aArgs.Length > 0)
		{
			return string.Format(text, aArgs);
		}
		return text;
	}
}
