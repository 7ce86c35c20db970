/*
 * A Stream subtype that moves no data: Write discards its input, Read and ReadByte return zero,
 * DataAvailable is always false, and Seek and Close throw NotImplementedException.
 */
using System;
using Dralavia.IO;
using UnityEngine;

namespace Dralavia.Net.Sockets
{
	[NotRenamed]
	[NotConverted]
	public class NetworkStream:Stream
	{
		[NotRenamed]
		public override void Write(byte[] buffer, int offset, int count)
		{

		}

		[NotRenamed]
		public override int Read(byte[] buffer, int offset, int count)
		{
			return 0;
		}

		/// <summary>
		/// Throws on every call, so code using this stream must not seek.
		/// </summary>
		[NotRenamed]
		public override void Seek(int _Offset, SeekOrigin _Origin)
		{
			throw new NotImplementedException();
		}

		[NotRenamed]
		public override byte ReadByte()
		{
			return 0;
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
		public void Close()
		{
			throw new NotImplementedException();
		}
	}
}
