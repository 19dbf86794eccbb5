// Stand-in for Mirror's NetworkWriter and its writers: a growing byte buffer with Mirror's encodings (packed varints, zigzag for signed, little-endian fixed sizes, UTF-8 strings with a size+1 prefix).
using System;
using System.Text;

namespace Mirror
{
    public class NetworkWriter
    {
        public const int MaxStringLength = 1024 * 32;

        private byte[] buffer = new byte[64];

        public int Position { get; private set; }

        public void Reset() => Position = 0;

        public byte[] ToArray()
        {
            byte[] data = new byte[Position];
            Array.Copy(buffer, data, Position);
            return data;
        }

        public void WriteByte(byte value)
        {
            Grow(1);
            buffer[Position++] = value;
        }

        public void WriteBytes(byte[] bytes, int offset, int count)
        {
            Grow(count);
            Array.Copy(bytes, offset, buffer, Position, count);
            Position += count;
        }

        private void Grow(int count)
        {
            if (Position + count > buffer.Length) Array.Resize(ref buffer, Math.Max(buffer.Length * 2, Position + count));
        }
    }

    public static class NetworkWriterExtensions
    {
        private static readonly UTF8Encoding encoding = new UTF8Encoding(false, true);

        public static void WriteBoolean(this NetworkWriter writer, bool value) => writer.WriteByte((byte)(value ? 1 : 0));

        public static void WriteUInt16(this NetworkWriter writer, ushort value) => WriteLittleEndian(writer, value, 2);

        public static void WriteUInt32(this NetworkWriter writer, uint value) => WriteLittleEndian(writer, value, 4);

        public static void WriteSingle(this NetworkWriter writer, float value) => writer.WriteUInt32(BitConverter.SingleToUInt32Bits(value));

        public static void WritePackedInt32(this NetworkWriter writer, int value) => writer.WritePackedUInt32((uint)((value >> 31) ^ (value << 1)));

        public static void WritePackedUInt32(this NetworkWriter writer, uint value) => writer.WritePackedUInt64(value);

        public static void WritePackedInt64(this NetworkWriter writer, long value) => writer.WritePackedUInt64((ulong)((value >> 63) ^ (value << 1)));

        /// <summary>
        /// Up to 240 in one byte, up to 2287 in two, up to 67823 in three; above that a marker
        /// byte 250..255 followed by 3..8 little-endian bytes.
        /// </summary>
        public static void WritePackedUInt64(this NetworkWriter writer, ulong value)
        {
            if (value <= 240)
            {
                writer.WriteByte((byte)value);
            }
            else if (value <= 2287)
            {
                writer.WriteByte((byte)(((value - 240) >> 8) + 241));
                writer.WriteByte((byte)((value - 240) & 0xFF));
            }
            else if (value <= 67823)
            {
                writer.WriteByte(249);
                writer.WriteByte((byte)((value - 2288) >> 8));
                writer.WriteByte((byte)((value - 2288) & 0xFF));
            }
            else
            {
                int count = 3;
                while (count < 8 && value >> (8 * count) != 0) count++;
                writer.WriteByte((byte)(247 + count));
                WriteLittleEndian(writer, value, count);
            }
        }

        /// <summary>
        /// A null string is size 0; otherwise size is the UTF-8 length plus one.
        /// </summary>
        public static void WriteString(this NetworkWriter writer, string value)
        {
            if (value == null)
            {
                writer.WriteUInt16(0);
                return;
            }
            byte[] bytes = encoding.GetBytes(value);
            if (bytes.Length >= NetworkWriter.MaxStringLength)
                throw new IndexOutOfRangeException("NetworkWriter.Write(string) too long: " + bytes.Length + ". Limit: " + NetworkWriter.MaxStringLength);
            writer.WriteUInt16((ushort)(bytes.Length + 1));
            writer.WriteBytes(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// A null array is size 0; otherwise size is the length plus one.
        /// </summary>
        public static void WriteBytesAndSize(this NetworkWriter writer, byte[] bytes)
        {
            if (bytes == null)
            {
                writer.WritePackedUInt32(0);
                return;
            }
            writer.WritePackedUInt32((uint)bytes.Length + 1);
            writer.WriteBytes(bytes, 0, bytes.Length);
        }

        private static void WriteLittleEndian(NetworkWriter writer, ulong value, int count)
        {
            for (int i = 0; i < count; i++) writer.WriteByte((byte)(value >> (8 * i)));
        }
    }
}
