namespace Dralavia.IO
{
	/// <summary>
	/// Where a Seek counts its offset from.
	/// </summary>
	public enum SeekOrigin
	{
		Begin,
		Current,
		End
	}

	/// <summary>
	/// Byte stream of the Dralavia classes, for platforms without System.IO streams. A stream
	/// implements these four calls; the offset of Seek is an int and ReadByte gives a byte.
	/// </summary>
	public abstract class Stream
	{
		public abstract void Write(byte[] buffer, int offset, int count);

		public abstract int Read(byte[] buffer, int offset, int count);

		public abstract void Seek(int _Offset, SeekOrigin _Origin);

		public abstract byte ReadByte();
	}
}
