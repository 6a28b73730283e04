/*
 * Encodes and decodes integers as base-128 varints: seven payload bits per byte, low bits first,
 * with the high bit set when another byte follows.
 */
using System.IO;

namespace Core.Framework.Extension.Base128
{
	public static class Base128Helper
	{
		public static byte[] GetVariantBytes(int value)
		{
			var buffer = new byte[10];
			var length = 0;
			// Negative values are read as unsigned, so they take five bytes. For example, 300
			// encodes as 0xAC 0x02.
			var remaining = unchecked((uint)value);
			do
			{
				var current = (int)(remaining & 0x7f);
				remaining >>= 7;
				if (remaining != 0)
				{
					current |= 0x80;
				}
				buffer[length++] = (byte)current;
			}
			while (remaining != 0);
			var result = new byte[length];
			System.Buffer.BlockCopy(buffer, 0, result, 0, length);
			return result;
		}

		public static bool TryReadVarInt(Stream stream, out int value)
		{
			value = 0;
			var shift = 0;
			// Returns false if the stream ends before a byte without the continuation bit; value
			// then holds only the bits read so far.
			while (stream.Position < stream.Length)
			{
				var currentByte = stream.ReadByte();
				var payload = currentByte & 0x7f;
				value |= payload << shift;
				if ((currentByte & 0x80) != 0x80)
				{
					return true;
				}
				shift = checked(shift + 7);
			}
			return false;
		}
	}
}
