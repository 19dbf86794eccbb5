/*
 * Decodes a byte buffer into a Links value. A 4-byte big-endian length followed by that many UTF-8
 * bytes gives the URL, and each later length-prefixed UTF-8 block becomes one click tracker, in
 * order. Each length is checked against the bytes left, so a negative or oversized length throws
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using Lorlevan;

public static class LinkParser
{
    public static Links Parse(byte[] parseByte)
    {
        Links links = new Links();
        List<string> clicktrackers = new List<string>();
        if (parseByte == null)
        {
            throw new ArgumentNullException(nameof(parseByte));
        }
        if (parseByte.Length < 4)
        {
            throw new ArgumentException("Link data is too short.", nameof(parseByte));
        }
        byte[] startByte = new byte[sizeof(int)];
        Array.Copy(parseByte, startByte, 4);
        // Reversed so that BitConverter, on little-endian hardware, reads the prefix as
        // big-endian; bytes 00 00 00 05 give 5.
        Array.Reverse(startByte);
        int urlLenght = BitConverter.ToInt32(startByte, 0);
        // A length of zero passes and yields an empty URL.
        if (urlLenght < 0 || urlLenght > parseByte.Length - 4)
        {
            throw new ArgumentException("Link length is out of range.", nameof(parseByte));
        }
        byte[] urlbyte = new byte[urlLenght];
        Array.Copy(parseByte, 4, urlbyte, 0, urlLenght);
        string url = System.Text.Encoding.UTF8.GetString(urlbyte);
        int fromNumberByte = 4 + urlLenght;
        // Parsing stops only at the exact end of the buffer; one to three stray bytes left at the
        // end throw.
        while (fromNumberByte < parseByte.Length)
        {
            if (parseByte.Length - fromNumberByte < 4)
            {
                throw new ArgumentException("Click tracker data is truncated.", nameof(parseByte));
            }
            byte[] trackerLengthBytes = new byte[sizeof(int)];
            Array.Copy(parseByte, fromNumberByte, trackerLengthBytes, 0, 4);
            Array.Reverse(trackerLengthBytes);
            int trackerLength = BitConverter.ToInt32(trackerLengthBytes, 0);
            if (trackerLength < 0 || trackerLength > parseByte.Length - fromNumberByte - 4)
            {
                throw new ArgumentException("Click tracker length is out of range.", nameof(parseByte));
            }
            byte[] trackerBytes = new byte[trackerLength];
            Array.Copy(parseByte, fromNumberByte + 4, trackerBytes, 0, trackerLength);

            var tracker = System.Text.Encoding.UTF8.GetString(trackerBytes);
            clicktrackers.Add(tracker);
            // Moves past the prefix and the payload; a 3-byte tracker whose prefix starts at
            // offset 9 moves the offset to 16.
            fromNumberByte = fromNumberByte + 4 + trackerLength;
        }
        links.Url = url;
        links.Clicktrackers = clicktrackers.ToArray();
        return links;
    }
}
