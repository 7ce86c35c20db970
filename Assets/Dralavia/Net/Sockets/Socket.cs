using System;
using UnityEngine;

namespace Dralavia.Net.Sockets
{
	/// <summary>
	/// Carries no message or fields of its own.
	/// </summary>
	public class SocketException:Exception
	{
	
	}

	// the socket class itself
	[NotConverted]
	[NotRenamed]
    public class Socket
    {
		// #### Properties #### 

		[NotRenamed]
		public int Available
		{
			// Always zero, so callers never see pending bytes.
			get
			{
                return 0;
			}
		}
		// array containing a buffer with bytes for retrieving	
		[NotRenamed]
		public int Receive(byte[] _Buffer, SocketFlags _SocketFlags)
		{
            // Both Receive and Poll throw, so callers must not reach them.
            throw new NotImplementedException();
		}

		[NotRenamed]
        public bool Poll(int p, SelectMode _SelectMode)
		{
            throw new NotImplementedException();
		}
    }
}
