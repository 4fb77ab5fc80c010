/*
 * Hands out pooled memory streams from one RecyclableMemoryStreamManager. The extension helpers
 * fill a stream with UTF-8 text or raw bytes and rewind it to position 0, so the caller can read
 * it at once.
 */
using System.IO;
using System.Text;
using Microsoft.IO;

namespace Qualara.Core.MemoryManagement
{
    public static class MemoryStreamManagerExtensions
    {
        public static MemoryStream GetStream(this MemoryStreamManager memoryStreamManager, string value)
        {
            MemoryStream memoryStream = memoryStreamManager.GetStream();
            memoryStream.SeekToBegin();
            // leaveOpen is true, so disposing the writer does not close the stream that is
            // returned; 1024 is the writer's buffer size.
            using (var sw = new StreamWriter(memoryStream, Encoding.UTF8, 1024, true))
            {
                sw.Write(value);
                // Flush pushes the buffered characters into the stream before the rewind;
                // otherwise the stream could still be empty when read.
                sw.Flush();

                memoryStream.SeekToBegin();
            }

            return memoryStream;
        }

        public static MemoryStream GetStream(this MemoryStreamManager memoryStreamManager, byte[] bytes)
        {
            MemoryStream memoryStream = memoryStreamManager.GetStream();
            memoryStream.SeekToBegin();
            memoryStream.Write(bytes, 0, bytes.Length);
            memoryStream.SeekToBegin();
            return memoryStream;
        }

        private static void SeekToBegin(this MemoryStream memoryStream)
        {
            memoryStream.Seek(0, SeekOrigin.Begin);
        }
    }

    public class MemoryStreamManager
    {
        /// <summary>
        /// Both free pools are capped at 64 * 1024 * 1024 = 67,108,864 bytes, and returned buffers
        /// beyond that cap are not kept.
        /// </summary>
        private readonly RecyclableMemoryStreamManager _recyclableMemoryStreamManager =
            new RecyclableMemoryStreamManager { MaximumFreeLargePoolBytes = 64 * 1024 * 1024, MaximumFreeSmallPoolBytes = 64 * 1024 * 1024 };

        public MemoryStream GetStream()
        {
            return _recyclableMemoryStreamManager.GetStream();
        }
    }
}
