/*
 * Returns a MemoryStream's underlying buffer as is, without copying; that buffer can be longer
 * than the stream's written length.
 */
using System.IO;
using Core.Framework.Extension.FileManagement;

namespace Core.Framework.Extension.Implementation.FileManagement
{
   public class MemoryStreamService : IMemoryStreamService
   {
      public byte[] GetBuffer(MemoryStream memoryStream)
      {
         return memoryStream.GetBuffer();
      }
   }
}
