/*
 * A TcpClient type that opens no connection: Connect, GetStream and Close throw
 * NotImplementedException, Client returns null, and DataAvailable and Connected both report false.
 */
using System;
using UnityEngine;

namespace Dralavia.Net.Sockets
{
	[NotRenamed]
	[NotConverted]
	public class TcpClient
	{
		// #### Functions ####

		[NotRenamed]
		public void Connect(string m_ServerAdress, int m_ServerPort)
		{
			throw new NotImplementedException();
		}
	
		[NotRenamed]
		public NetworkStream GetStream()
		{
            throw new NotImplementedException();
		}

		[NotRenamed]
		public void Close()
		{
            throw new NotImplementedException();
		}

		// #### Properties ####

		[NotRenamed]
		public Socket Client
		{
			// Client is always null, so any caller must check it before using the Socket.
			get
			{
                return null;
			}
		}

		[NotRenamed]
		public bool DataAvailable
		{
			get
			{
                return false;
			}
		}

		[NotRenamed]
		public bool Connected
		{
			get
			{
                return false;
			}
		}

	}
}
