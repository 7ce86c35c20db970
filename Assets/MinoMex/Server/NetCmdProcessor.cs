using System;
using System.IO;
using System.Linq;


namespace MinoMex.Server
{
	// NetCmdProcessor

	public class NetCmdProcessor
	{
		private byte[] m_buffer = new byte[131072];
		private byte[] m_large = new byte[131072];
		private int m_largeSize = 0;
		private int m_bufferPos = 0;
		private int m_bufferEnd = 0;

		public void Update(System.Net.Sockets.NetworkStream str, INetCmdExec exec)
		{
			if(str.DataAvailable)
			{
				// Ensure data is pulled from the buffer

				if(m_bufferPos == m_bufferEnd)
				{
					m_bufferPos = 0;
					m_bufferEnd = str.Read(m_buffer, 0, m_buffer.Length);
				}
				else
				{
					if(m_buffer.Length - m_bufferEnd < 1000)
					{
						Buffer.BlockCopy(m_buffer, m_bufferPos, m_buffer, 0, m_bufferEnd - m_bufferPos);
						m_bufferEnd -= m_bufferPos;
						m_bufferPos = 0;
					}
					m_bufferEnd += str.Read(m_buffer, m_bufferEnd, m_buffer.Length - m_bufferEnd);
				}
				while(m_bufferPos + 1 < m_bufferEnd)
				{
					// Read operation size

					int opSize = m_buffer[m_bufferPos+1];
					if(opSize >= 128)
					{
						opSize = (opSize - 128) * 256 + m_buffer[m_bufferPos+2] + 128;
					}

					DataPacket nextObject = null;

					if(m_bufferPos + 2 + (opSize < 128 ? 0 : 1) + opSize > m_bufferEnd)
					{
						// Wait until all data received

						break;
					}
					else if(m_buffer[m_bufferPos] == 255)
					{
						// Read next chunk of the large object

						if(opSize > m_large.Length - m_largeSize)
						{
							// Object does not fit in the reassembly buffer, discard it

							m_largeSize = 0;
						}
						else
						{
							Buffer.BlockCopy(m_buffer, m_bufferPos+2 + (opSize < 128 ? 0 : 1), m_large, m_largeSize, opSize);
							m_largeSize += opSize;
							if(m_largeSize >= 5)
							{
								int objectSize = 0;
								for(int j = 0; j < 4; j++)
								{
									objectSize |= m_large[1 + j] << (j * 8);
								}

								if(objectSize < 0 || objectSize > m_large.Length - 5)
								{
									// Declared size cannot be held by the reassembly buffer, discard it

									m_largeSize = 0;
								}
								else if(m_largeSize >= objectSize + 5)
								{
									nextObject = NetCmdDeserializer.Deserialize(m_large[0], m_large, 5, objectSize);
									if(nextObject != null)
									{
										CDralaviaDebug.Log(nextObject);
										nextObject.Exec(exec);
									}
									m_largeSize = 0;
								}
							}
						}
					}
					else
					{
						// Read small object

						nextObject = NetCmdDeserializer.Deserialize(m_buffer[m_bufferPos], m_buffer, m_bufferPos+2 + (opSize < 128 ? 0 : 1), opSize);
						if(nextObject != null)
						{
							nextObject.Exec(exec);
						}
					}

					// Move to next command

					m_bufferPos += 2 + (opSize < 128 ? 0 : 1) + opSize;
				}
			}
		}
	}
}
