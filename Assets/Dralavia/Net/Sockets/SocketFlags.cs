namespace Dralavia.Net.Sockets
{
	/// <summary>
	/// Options of a socket's send and receive calls.
	/// </summary>
	public enum SocketFlags
	{
		None		= 0,
		OutOfBand	= 1,
		Peek		= 2
	}
}
