// Stands in for the Unity engine: UnityEngine.AndroidJavaClass/AndroidJavaObject, answering the java.util.Locale calls from this machine's culture.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal string m_ClassName;
		internal CultureInfo m_Culture;

		internal AndroidJavaObject() { }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (m_Culture != null && methodName == "getDisplayLanguage")
			{
				AndroidJavaObject inLocale = args != null && args.Length > 0 ? args[0] as AndroidJavaObject : null;
				CultureInfo language = new CultureInfo(m_Culture.TwoLetterISOLanguageName);
				// Java names the language in the language of inLocale; this gives the English name
				// when inLocale is missing or English, and otherwise the language's name in
				// itself, so de-DE asked in French reads Deutsch.
				string display = inLocale != null && inLocale.m_Culture != null && inLocale.m_Culture.TwoLetterISOLanguageName != "en"
					? language.NativeName : Locale.EnglishLanguageName(m_Culture);
				return (ReturnType)(object)display;
			}
			throw new Exception("java.lang.NoSuchMethodError: " + m_ClassName + "." + methodName);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (m_ClassName == "java/util/Locale" && methodName == "getDefault")
				return (ReturnType)(object)Locale.Make(CultureInfo.CurrentUICulture);
			throw new Exception("java.lang.NoSuchMethodError: " + m_ClassName + "." + methodName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (m_ClassName == "java/util/Locale" && fieldName == "US")
				return (FieldType)(object)Locale.Make(new CultureInfo("en-US"));
			throw new Exception("java.lang.NoSuchFieldError: " + m_ClassName + "." + fieldName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			m_ClassName = className.Replace('.', '/');
		}
	}

	internal static class Locale
	{
		internal static AndroidJavaObject Make(CultureInfo culture)
		{
			AndroidJavaObject o = new AndroidJavaObject();
			o.m_ClassName = "java/util/Locale";
			o.m_Culture = culture;
			return o;
		}

		// "German" for de-DE; a machine without a language setting counts as English
		internal static string EnglishLanguageName(CultureInfo culture)
		{
			string code = culture.TwoLetterISOLanguageName;
			if (string.IsNullOrEmpty(culture.Name) || code == "iv")
				return "English";
			string name = new CultureInfo(code).EnglishName;
			int paren = name.IndexOf(" (");
			return paren > 0 ? name.Substring(0, paren) : name;
		}
	}
}
