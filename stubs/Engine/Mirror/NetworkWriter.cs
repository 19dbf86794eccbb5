// Stand-in for Mirror's NetworkWriter and its writers, with an encoding of its own through BinaryWriter: fixed-width little-endian numbers (the Packed writers too), a bool as one byte, strings (UTF-8) and byte arrays as a 4-byte length, -1 for null, then the bytes.
using System.IO;
using System.Text;

namespace Mirror
{
    public class NetworkWriter
    {
        private readonly MemoryStream stream = new MemoryStream();

        internal readonly BinaryWriter binary;

        public NetworkWriter()
        {
            binary = new BinaryWriter(stream);
        }

        public byte[] ToArray() => stream.ToArray();
    }

    public static class NetworkWriterExtensions
    {
        private static readonly UTF8Encoding encoding = new UTF8Encoding(false, true);

        public static void WriteBoolean(this NetworkWriter writer, bool value) => writer.binary.Write(value);

        public static void WriteSingle(this NetworkWriter writer, float value) => writer.binary.Write(value);

        public static void WritePackedInt32(this NetworkWriter writer, int value) => writer.binary.Write(value);

        public static void WritePackedUInt32(this NetworkWriter writer, uint value) => writer.binary.Write(value);

        public static void WritePackedInt64(this NetworkWriter writer, long value) => writer.binary.Write(value);

        public static void WritePackedUInt64(this NetworkWriter writer, ulong value) => writer.binary.Write(value);

        public static void WriteString(this NetworkWriter writer, string value) => writer.WriteBytesAndSize(value == null ? null : encoding.GetBytes(value));

        public static void WriteBytesAndSize(this NetworkWriter writer, byte[] bytes)
        {
            writer.binary.Write(bytes == null ? -1 : bytes.Length);
            if (bytes != null) writer.binary.Write(bytes);
        }
    }
}
