/*
 * Byte-array compression; Program round-trips UTF-8 text through Compress and Decompress.
 */
namespace Core.Framework.Extension.Compression
{
   public interface IGZipCompressionService
   {
      byte[] Decompress(byte[] bytes);

      byte[] Compress(byte[] bytes);
   }
}
