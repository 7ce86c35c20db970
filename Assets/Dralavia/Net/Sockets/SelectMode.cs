namespace Dralavia.Net.Sockets
{
	/// <summary>
	/// What a socket's Poll asks for: data to read, room to write, or an error.
	/// </summary>
	public enum SelectMode
	{
		SelectRead,
		SelectWrite,
		SelectError
	}
}
