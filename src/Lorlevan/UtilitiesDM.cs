/*
 * Splits byte buffers framed with 4-byte length headers, which are stored most significant byte
 * first and reversed so BitConverter reads them on a little-endian host. parseToByteArray handles
 * a flat run of header-plus-payload fields. parseAllDataToByteArray handles groups in which a
 * header gives an entry count and each entry carries its own length header.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lorlevan
{
    public static class UtilitiesDM
    {
        public static List<byte[]> parseAllDataToByteArray(byte[] data)
        {
            List<byte[]> listOfByteArray = new List<byte[]>();
            int cursor = 0;
            while (cursor < data.Length)
            {
                byte[] dataLengthBytes = new byte[4];
                Array.Copy(data, cursor, dataLengthBytes, 0, 4);
                Array.Reverse(dataLengthBytes);
                // The count itself goes into the list, already reversed, which is how AssetsDM
                // reads counts back by index; a zero or negative count adds no entries.
                listOfByteArray.Add(dataLengthBytes);
                cursor += 4;
                int length = BitConverter.ToInt32(dataLengthBytes, 0);
                for (int i = 0; i < length; i++)
                {
                    byte[] dataValue = new byte[4];
                    Array.Copy(data, cursor, dataValue, 0, 4);
                    Array.Reverse(dataValue);
                    int length2 = BitConverter.ToInt32(dataValue, 0);
                    checkLength(data, cursor + 4, length2);
                    byte[] data2 = new byte[length2];
                    Array.Copy(data, cursor + 4, data2, 0, length2);
                    listOfByteArray.Add(data2);
                    cursor += 4 + length2;
                }
            }

            return listOfByteArray;
        }

        private static void checkLength(byte[] data, int offset, int length)
        {
            // Rejects negative lengths and any that would run past the end of data; comparing
            // against data.Length - offset avoids adding offset and length.
            if (length < 0 || length > data.Length - offset)
            {
                throw new ArgumentException("Length field exceeds the available data");
            }
        }

        /// <summary>
        /// Example: bytes 00 00 00 02 61 62 00 00 00 00 give two fields, "ab" and an empty array.
        /// Fewer than four bytes left for a header make Array.Copy throw ArgumentException.
        /// </summary>
        public static List<byte[]> parseToByteArray(byte[] data)
        {
            List<byte[]> listOfByteArray = new List<byte[]>();
            int cursor = 0;
            while (cursor < data.Length)
            {
                byte[] dataLengthBytes = new byte[4];
                Array.Copy(data, cursor, dataLengthBytes, 0, 4);
                Array.Reverse(dataLengthBytes);
                int length = BitConverter.ToInt32(dataLengthBytes, 0);
                checkLength(data, cursor + 4, length);

                byte[] data2 = new byte[length];
                Array.Copy(data, cursor + 4, data2, 0, length);
                listOfByteArray.Add(data2);
                cursor += 4 + length;
            }

            return listOfByteArray;
        }
    }
}
