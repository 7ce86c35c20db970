/// <summary>
/// Plain C# singleton: the one instance of T is made on the first GetInstance call.
/// </summary>
public class CSingleton<T> where T : class, new()
{
	private static T s_Instance = null;

	public static T GetInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new T();
		}
		return s_Instance;
	}
}
