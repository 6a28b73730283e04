/*
 * Compresses and decompresses whole byte arrays with GZip, entirely in memory. Each call wraps the
 * input in a read-only MemoryStream and pipes it through a GZipStream into a second MemoryStream.
 */
using System.IO;
using System.IO.Compression;
using Core.Container.Attributes;
using Core.Framework.Extension.Annotations;
using Core.Framework.Extension.Compression;

namespace Core.Framework.Extension.Implementation.Compression
{
   [Export(InstanceKind.SingleInstance, typeof(IGZipCompressionService))]
   public class GZipCompressionService : IGZipCompressionService
   {
      public byte[] Decompress([NotNull] byte[] bytes)
      {
         using (var ms = new MemoryStream(bytes, false))
         {
            using (var stream = new GZipStream(ms, CompressionMode.Decompress))
            {
               using (var decompressedStream = new MemoryStream())
               {
                  stream.CopyTo(decompressedStream);
                  // ToArray copies only the bytes written, not the stream's larger internal
                  // buffer.
                  return decompressedStream.ToArray();
               }
            }
         }
      }

      public byte[] Compress([NotNull] byte[] bytes)
      {
         using (var ms = new MemoryStream())
         {
            using (var stream = new GZipStream(ms, CompressionMode.Compress))
            {
               using (var msToCompress = new MemoryStream(bytes, false))
               {
                  msToCompress.CopyTo(stream);
               }
            }

            // This read comes after the GZipStream's using block on purpose: disposing it flushes
            // the last compressed block and the GZip footer into ms, so reading ms earlier would
            // give truncated output.
            return ms.ToArray();
         }
      }
   }
}
