/*
 * Checks the Base128 varint helper: values round-trip, 300 takes two bytes, and a stream that is
 * cut short reads as false.
 */
using System.IO;
using Core.Framework.Extension.Base128;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	public class Base128Tests
	{
		[Fact]
		public void VarIntRoundTripsAndAStreamCutShortGivesFalse()
		{
			foreach (var value in new[] { 0, 300, int.MaxValue, -1 })
			{
				var bytes = Base128Helper.GetVariantBytes(value);
				Assert.True(Base128Helper.TryReadVarInt(new MemoryStream(bytes), out var read));
				Assert.Equal(value, read);
			}

			Assert.Equal(new byte[] { 0xAC, 0x02 }, Base128Helper.GetVariantBytes(300));
			// The first byte of 300's encoding alone is incomplete.
			Assert.False(Base128Helper.TryReadVarInt(new MemoryStream(new byte[] { 0xAC }), out _));
		}
	}
}
