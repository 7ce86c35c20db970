/// <summary>
/// Bridge to the editor's asset database (CDralaviaAssetDBAccessBase); outside the editor the
/// base access does nothing.
/// </summary>
public class CDralaviaDllHelper
{
	private CDralaviaAssetDBAccessBase m_AssetDBAccess = new CDralaviaAssetDBAccessBase();

	public void AssetDatabaseRefresh()
	{
		m_AssetDBAccess.AssetDataBaseRefresh();
	}
}
