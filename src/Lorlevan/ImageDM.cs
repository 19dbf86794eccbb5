/*
 * Parses one image entry from four length-prefixed fields: UTF-8 id, raw picture bytes, width and
 * height.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Lorlevan
{
    public class ImageDM
    {
        public string Id { get; set; }
        public Byte[] Picture { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public static ImageDM parseFromByteArray(byte[] data)
        {
            ImageDM model = new ImageDM();
            List<byte[]> dataBytes = UtilitiesDM.parseToByteArray(data);

            string id = Encoding.UTF8.GetString(dataBytes[0]);
            byte[] picture = dataBytes[1];
            // Width and height are stored most significant byte first; reversing them in place
            // lets BitConverter read them on a little-endian host, and each field must hold at
            // least 4 bytes.
            Array.Reverse(dataBytes[2]);
            Array.Reverse(dataBytes[3]);
            int width = BitConverter.ToInt32(dataBytes[2], 0);
            int height = BitConverter.ToInt32(dataBytes[3], 0);

            model.Height = height;
            model.Width = width;
            model.Picture = picture;
            model.Id = id;

            return model;
        }
    }
}
