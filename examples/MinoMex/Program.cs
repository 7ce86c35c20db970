// Example of the MinoMex packet library: a client logs in to a server on 127.0.0.1 and the
// server's answers are read and dispatched by NetCmdProcessor.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MinoMex.Server;

/// <summary>
/// Counts the replies it prints, so Main's loop can stop once every answer has arrived; only these
/// four reply types reach Print and raise m_count.
/// </summary>
class PrintingHandler : NetCmdExecDefault
{
	/// <summary>
	/// Main compares this with answers.Length (4) to leave its polling loop early.
	/// </summary>
	public int m_count;

	public override void OnNetCmdLoginReply(NetCmdLoginReply msg) { Print(msg); }
	public override void OnNetCmdServerMessage(NetCmdServerMessage msg) { Print(msg); }
	public override void OnNetCmdStatRankingsReply(NetCmdStatRankingsReply msg) { Print(msg); }
	public override void OnNetCmdClanLeaveReply(NetCmdClanLeaveReply msg) { Print(msg); }

	void Print(DataPacket msg)
	{
		m_count++;
		Console.WriteLine("client got:  " + msg);
	}
}

static class Program
{
	/// <summary>
	/// NetworkStream.Read may return fewer bytes than asked, so the loop keeps reading into the
	/// rest of the buffer until all n bytes are in.
	/// </summary>
	static byte[] ReadExactly(NetworkStream s, int n)
	{
		byte[] b = new byte[n];
		for (int got = 0; got < n; )
			got += s.Read(b, got, n - got);
		return b;
	}

	static void Main()
	{
		// Port 0 lets the system pick a free port, which the client reads back from LocalEndpoint.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		TcpClient client = new TcpClient();
		client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
		// Connect has already completed against the listener, so this accept returns on the same
		// thread without a second thread.
		TcpClient server = listener.AcceptTcpClient();
		NetworkStream cs = client.GetStream();
		NetworkStream ss = server.GetStream();

		NetCmdLogin login = new NetCmdLogin { m_usernameOrId = "alice", m_mode = NetCmdLogin.Mode_Password, m_passwordOrId = "secret", m_forcedSession = "" };
		Console.WriteLine("client sent: " + login);
		login.Write(cs);

		// the server reads one frame: id, length (one byte, or two from 128 on), body
		byte[] head = ReadExactly(ss, 2);
		// A second byte below 128 is the body length itself; from 128 on, a third byte follows:
		// bytes 130 and 5 give (130-128)*256+5+128 = 645.
		int size = head[1];
		if (size >= 128)
			size = (size - 128) * 256 + ReadExactly(ss, 1)[0] + 128;
		DataPacket received = NetCmdDeserializer.Deserialize(head[0], ReadExactly(ss, size), 0, size);
		Console.WriteLine("server got:  " + received);

		// The three arrays are parallel; entry i holds value 1000-i, id i+1 and name "player"+i.
		int[] values = new int[12];
		int[] ids = new int[12];
		string[] names = new string[12];
		for (int i = 0; i < 12; i++) { values[i] = 1000 - i; ids[i] = i + 1; names[i] = "player" + i; }
		DataPacket[] answers =
		{
			new NetCmdLoginReply { m_result = NetCmdLoginReply.Success, m_version = NetCmdLoginReply.CurrentVersion, m_sessionId = "s-1", m_userId = 7, m_username = "alice" },
			new NetCmdStatRankingsReply { m_value = values, m_userId = ids, m_username = names },
			new NetCmdServerMessage { m_msg = "Grüße, Schachfreunde ♞" },
			new NetCmdClanLeaveReply(),
		};
		// All four answers are written before the client reads any, so they wait together in the
		// client's receive buffer.
		foreach (DataPacket p in answers)
		{
			Console.WriteLine("server sent: " + p);
			p.Write(ss);
		}

		PrintingHandler handler = new PrintingHandler();
		NetCmdProcessor processor = new NetCmdProcessor();
		// At most 200 rounds 10 ms apart, about two seconds, ending early once the handler has
		// counted all four replies.
		for (int i = 0; i < 200 && handler.m_count < answers.Length; i++)
		{
			processor.Update(cs, handler);
			Thread.Sleep(10);
		}
		Console.WriteLine("dispatched " + handler.m_count + " of " + answers.Length);

		client.Close();
		server.Close();
		listener.Stop();
	}
}
