using UnityEngine;
using System;
using System.CodeDom;

/// <summary>
/// For all Interaction with UnityEditor based Functions
/// </summary>
public class CDralaviaAssetDBAccessBase
{
	/// <summary>
	/// converts a GUID into an Asset Path
	/// </summary>
	/// <param name="aGUID"></param>
	/// <returns></returns>
	public virtual string GUIDToAssetPath(string aGUID)
	{
		return (string.Empty);
	}

	/// <summary>
	/// get the AssetDatabasePath of an object
	/// </summary>
	/// <param name="aObject"></param>
	/// <returns></returns>
	public virtual string GetAssetPath(UnityEngine.Object aObject)
	{
		return (string.Empty);
	}

	/// <summary>
	/// create a Guid based on a assetdatabase path
	/// </summary>
	/// <param name="aAssetPath"></param>
	/// <returns></returns>
	public virtual string AssetPathToGUID(string aAssetPath)
	{
		return (string.Empty);
	}

	/// <summary>
	/// simple access to DralaviaEditor.AssetDataBaseRefresh()
	/// </summary>
	public virtual void AssetDataBaseRefresh()
	{
	}

	/// <summary>
	/// generate a valid AssetDatabase Path
	/// </summary>
	/// <param name="_s"></param>
	/// <returns></returns>
	public virtual string GenerateUniqueAssetPath(string _s)
	{
		return (string.Empty);
	}

	public virtual bool DeleteAsset(string _Asset)
	{
		return false;
	}

	/// <summary>
	/// get the root object of a prefab instance... 
	/// </summary>
	/// <param name="_go"></param>
	/// <returns></returns>
	public virtual GameObject FindValidUploadPrefabInstanceRoot(GameObject _go)
	{
		return null;
	}

	public virtual UnityEngine.Object GetPrefabParent(GameObject _go)
	{
		return null;
	}

	public virtual GameObject ReplacePrefab(GameObject _go, UnityEngine.Object _TargetPrefab, int _Options)
	{
		return null;
	}

	public virtual void CreateAsset(UnityEngine.Object _asset, string _path)
	{
	}

	public virtual void SetDirty(UnityEngine.Object _Object)
	{
	}

	public virtual UnityEngine.Object LoadAssetAtPath(string path, Type t)
	{
		return null;
	}

	/// <summary>
	/// Returns "" and ignores def, so the default value is only applied by an override.
	/// </summary>
	public virtual String GetEditorPrefsString(String key, String def)
	{
		return "";
	}
	public virtual UnityEngine.Object InstantiatePrefab(UnityEngine.Object target)
	{
		return null;
	}

}
