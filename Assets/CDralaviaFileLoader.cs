using System.IO;
using UnityEngine;
using Dralavia.Xml;

/// <summary>
/// Loads the project's data files through Resources: "Assets/Resources/Xml/x.xml" is the text
/// asset "Xml/x".
/// </summary>
public class CDralaviaFileLoader
{
	private const string RESOURCES_FOLDER = "Assets/Resources/";

	// the parsed Xml file; throws when Resources holds no such file
	public XmlDocument LoadXmlFile(string aPath)
	{
		TextAsset textAsset = Resources.Load(GetResourcePath(aPath), typeof(TextAsset)) as TextAsset;
		if (textAsset == null)
		{
			throw new FileNotFoundException("CDralaviaFileLoader: no resource for " + aPath, aPath);
		}

		XmlDocument document = new XmlDocument();
		document.LoadXml(textAsset.text);
		return document;
	}

	// the path below the Resources folder, without the extension
	private static string GetResourcePath(string aPath)
	{
		string path = aPath.Replace('\\', '/');
		if (path.StartsWith(RESOURCES_FOLDER))
		{
			path = path.Substring(RESOURCES_FOLDER.Length);
		}
		int extension = path.LastIndexOf('.');
		if (extension > path.LastIndexOf('/'))
		{
			path = path.Substring(0, extension);
		}
		return path;
	}
}
