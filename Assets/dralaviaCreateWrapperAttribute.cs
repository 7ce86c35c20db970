/*
 * Generates, for each class marked with the wrapper attribute, a C# source file declaring an empty
 * class that derives from it, written to a Wrappers subfolder of the project's data path named
 * after the namespace. IterateExecutingAssembly scans every type of every loaded assembly, calls
 * CreateScript per marked type, and refreshes the asset database once if any file was written. A
 * second attribute stores a type to mark a class as an editor for it.
 */
using UnityEngine;
using UnityEngine.Internal;
using System.IO;
using System.Reflection;
using System;
using System.CodeDom;

// <summary>
// With this attribute you can mark a class. this way it will be checked whether a wrapper is defined.
// </summary>
[AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
[NotRenamed]
[NotConvertedAttribute]
public class dralaviaCreateWrapperAttribute : System.Attribute
{
	public dralaviaCreateWrapperAttribute()
	{
	}
	public bool CreateScript(Type _WrapperFor)
	{
		bool result	= false;
		if (null != _WrapperFor)
		{
			string ForName			= _WrapperFor.ToString();
			string ClassName		= null;
			string NamespaceName	= null;
			// The last dot splits the full type name: for Game.Items.Sword this gives namespace
			// Game.Items and class Sword, while a type with no namespace is rejected.
			int LastDotIndex		= ForName.LastIndexOf('.');
			if (-1 != LastDotIndex)
			{
				NamespaceName			= ForName.Substring(0, LastDotIndex);
				ClassName				= ForName.Substring(LastDotIndex + 1);
			}
			else
			{
				CDralaviaDebug.LogError("Creation of wrapper class: namespace missing");
				return false;
			}



			// get directory information
			string DataPath			= UnityEngine.Application.dataPath;
			string WrapperDirectory	= DataPath + "/Wrappers/" + NamespaceName + "/";
			string WrapperPath		= WrapperDirectory + "Wrapper" + ClassName + ".cs";

			if (!System.IO.Directory.Exists(WrapperDirectory))
			{
				System.IO.Directory.CreateDirectory(WrapperDirectory);
			}

			string NewScript		= "using UnityEngine;\n";
			NewScript				+= "using System.Collections;\n";
			NewScript				+= "\n";
			NewScript				+= "public class Wrapper" + ClassName + " : " + NamespaceName + "." + ClassName + "\n";
			NewScript				+= "{}\n";

			// An existing file with identical text is left untouched, so CreateScript returns
			// false and no asset refresh is triggered.
			bool UpdateFile			= true;
			if (System.IO.File.Exists(WrapperPath))
			{
				StreamReader R		= new StreamReader(WrapperPath);
				string OldScript	= R.ReadToEnd();
				if (OldScript == NewScript)
				{
					UpdateFile		= false;
				}
				R.Close();
			}

			if (UpdateFile)
			{
				CDralaviaDebug.Log("(Re-)Creating Wrapper: " + ClassName + ".cs");
				//create the actual content of the wrapper file
				StreamWriter W = new StreamWriter(WrapperPath);
				if (W != null)
				{
					W.Write(NewScript);
					W.Close();
					result			= true;
				}
			}


		}

		return result;
	}


	public static void IterateExecutingAssembly()
	{
		dralaviaCreateWrapperAttribute Att;
		bool result = false;

		foreach (System.Reflection.Assembly CurrAssembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			foreach (System.Type type in CurrAssembly.GetTypes())
			{
				foreach (Attribute CurDynamicFieldAttribute in type.GetCustomAttributes(true))
				{
					Att = CurDynamicFieldAttribute as dralaviaCreateWrapperAttribute;
					if (null != Att)
					{
						// OR-accumulation means one written file is enough to request the single
						// refresh below.
						result |= Att.CreateScript(type);
					}
				}
			}
		}
		if (result)
		{
			CSingleton<CDralaviaDllHelper>.GetInstance().AssetDatabaseRefresh();
		}
	}
}


[AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public class dralaviaCustomManagerEditorAttributes : System.Attribute
{
	private System.Type		m_IsEditorFor;

	public dralaviaCustomManagerEditorAttributes(System.Type isEditorFor)
	{
		m_IsEditorFor = isEditorFor;
	}

	public Type IsEditorFor
	{
		get
		{
			return m_IsEditorFor;
		}

		set
		{
			m_IsEditorFor = value;
		}
	}
}
