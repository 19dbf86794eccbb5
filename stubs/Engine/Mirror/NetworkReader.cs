// Stand-in for Mirror's NetworkReader and its readers: reads back what NetworkWriter wrote, through BinaryReader, and throws EndOfStreamException past the end.
using System.IO;
using System.Text;

namespace Mirror
{
    /// <summary>
    /// Every read comes from one BinaryReader over the byte array, so the position only moves
    /// forward.
    /// </summary>
    public class NetworkReader
    {
        internal readonly BinaryReader binary;

        public int Position => (int)binary.BaseStream.Position;

        public int Length => (int)binary.BaseStream.Length;

        public NetworkReader(byte[] bytes)
        {
            binary = new BinaryReader(new MemoryStream(bytes));
        }
    }

    public static class NetworkReaderExtensions
    {
        private static readonly UTF8Encoding encoding = new UTF8Encoding(false, true);

        public static bool ReadBoolean(this NetworkReader reader) => reader.binary.ReadBoolean();

        public static float ReadSingle(this NetworkReader reader) => reader.binary.ReadSingle();

        /// <summary>
        /// The packed reads take a fixed 4 or 8 bytes here, where Mirror's read a variable-length
        /// encoding.
        /// </summary>
        public static int ReadPackedInt32(this NetworkReader reader) => reader.binary.ReadInt32();

        public static uint ReadPackedUInt32(this NetworkReader reader) => reader.binary.ReadUInt32();

        public static long ReadPackedInt64(this NetworkReader reader) => reader.binary.ReadInt64();

        public static ulong ReadPackedUInt64(this NetworkReader reader) => reader.binary.ReadUInt64();

        public static string ReadString(this NetworkReader reader)
        {
            byte[] bytes = reader.ReadBytesAndSize();
            return bytes == null ? null : encoding.GetString(bytes);
        }

        public static byte[] ReadBytesAndSize(this NetworkReader reader)
        {
            int count = reader.binary.ReadInt32();
            if (count == -1) return null;
            byte[] bytes = reader.binary.ReadBytes(count);
            if (bytes.Length < count) throw new EndOfStreamException();
            return bytes;
        }
    }
}
