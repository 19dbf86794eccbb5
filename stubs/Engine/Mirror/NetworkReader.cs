// Stand-in for Mirror's NetworkReader and its readers: reads back what NetworkWriter wrote and throws EndOfStreamException past the end.
using System;
using System.IO;
using System.Text;

namespace Mirror
{
    public class NetworkReader
    {
        private readonly byte[] buffer;

        public int Position { get; private set; }

        public int Length => buffer.Length;

        public NetworkReader(byte[] bytes)
        {
            buffer = bytes;
        }

        public byte ReadByte()
        {
            if (Position >= buffer.Length) throw new EndOfStreamException("ReadByte out of range: " + this);
            return buffer[Position++];
        }

        public byte[] ReadBytes(int count)
        {
            if (count < 0 || Position + count > buffer.Length) throw new EndOfStreamException("ReadBytes can't read " + count + " bytes: " + this);
            byte[] bytes = new byte[count];
            Array.Copy(buffer, Position, bytes, 0, count);
            Position += count;
            return bytes;
        }

        public override string ToString() => "NetworkReader pos=" + Position + " len=" + buffer.Length;
    }

    public static class NetworkReaderExtensions
    {
        private static readonly UTF8Encoding encoding = new UTF8Encoding(false, true);

        public static bool ReadBoolean(this NetworkReader reader) => reader.ReadByte() != 0;

        public static ushort ReadUInt16(this NetworkReader reader) => (ushort)ReadLittleEndian(reader, 2);

        public static uint ReadUInt32(this NetworkReader reader) => (uint)ReadLittleEndian(reader, 4);

        public static float ReadSingle(this NetworkReader reader) => BitConverter.UInt32BitsToSingle(reader.ReadUInt32());

        public static int ReadPackedInt32(this NetworkReader reader)
        {
            uint data = reader.ReadPackedUInt32();
            return (int)(data >> 1) ^ -(int)(data & 1);
        }

        public static uint ReadPackedUInt32(this NetworkReader reader) => checked((uint)reader.ReadPackedUInt64());

        public static long ReadPackedInt64(this NetworkReader reader)
        {
            ulong data = reader.ReadPackedUInt64();
            return (long)(data >> 1) ^ -(long)(data & 1);
        }

        public static ulong ReadPackedUInt64(this NetworkReader reader)
        {
            byte a0 = reader.ReadByte();
            if (a0 < 241) return a0;
            byte a1 = reader.ReadByte();
            if (a0 <= 248) return 240 + ((ulong)(a0 - 241) << 8) + a1;
            if (a0 == 249) return 2288 + ((ulong)a1 << 8) + reader.ReadByte();
            return a1 | ReadLittleEndian(reader, a0 - 248) << 8;
        }

        public static string ReadString(this NetworkReader reader)
        {
            ushort size = reader.ReadUInt16();
            if (size == 0) return null;
            return encoding.GetString(reader.ReadBytes(size - 1));
        }

        public static byte[] ReadBytesAndSize(this NetworkReader reader)
        {
            uint count = reader.ReadPackedUInt32();
            return count == 0 ? null : reader.ReadBytes(checked((int)(count - 1)));
        }

        private static ulong ReadLittleEndian(NetworkReader reader, int count)
        {
            ulong value = 0;
            for (int i = 0; i < count; i++) value |= (ulong)reader.ReadByte() << (8 * i);
            return value;
        }
    }
}
