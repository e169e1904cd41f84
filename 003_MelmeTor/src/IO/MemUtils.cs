/*
 * Helpers that wrap strings or byte arrays in memory streams, and that run writer or reader
 * callbacks over an in-memory buffer, returning the bytes written or the value read.
 */
using System;
using System.IO;
using System.Text;

namespace MelmeTor.IO
{
    public static class MemUtils
    {
        public static MemoryStream ToStream(this string text)
        {
            // Encoding.UTF8.GetBytes emits no byte-order mark, so the stream holds only the
            // encoded text.
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        public static MemoryStream ToStream(this byte[] data)
        {
            return new MemoryStream(data);
        }

        public static byte[] Write(Action<Stream> action)
        {
            using (var stream = new MemoryStream())
            {
                action(stream);
                stream.Flush();
                // ToArray copies the whole buffer regardless of the stream position, so the
                // callback does not need to rewind.
                return stream.ToArray();
            }
        }
        
        public static byte[] Write(Action<BinaryWriter> write)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream))
                {
                    write(writer);
                    stream.Flush();
                    // The array is taken inside the writer's using block, before the writer is
                    // disposed.
                    return stream.ToArray();
                }
            }
        }

        public static T Read<T>(byte[] data, Func<BinaryReader, T> read)
        {
            using (var stream = new MemoryStream(data))
            using (var reader = new BinaryReader(stream))
            {
                return read(reader);
            }
        }
    }
}
