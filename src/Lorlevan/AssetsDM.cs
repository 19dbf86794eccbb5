/*
 * Decodes the assets block of a native ad into a title, descriptions and images.
 * UtilitiesDM.parseAllDataToByteArray flattens the block into one list of groups, each a count
 * entry followed by that many entries. So the title count, title, description count, descriptions,
 * image count and images come one after another, and the index i walks that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lorlevan
{
    public class AssetsDM
    {
        public TitleDM titel = new TitleDM();
        public DescriptionDM[] description;
        public ImageDM[] image;

        public static AssetsDM fromByteArray(byte[] d)
        {
            List<byte[]> dataBytes = UtilitiesDM.parseAllDataToByteArray(d);

            int i = 0;
            AssetsDM model = new AssetsDM();

            // Count entries come back from the parser already byte-reversed, so BitConverter reads
            // them directly.
            int titelBytesLength = BitConverter.ToInt32(dataBytes[i], 0);
            if (titelBytesLength > 0)
            {
                model.titel = TitleDM.parseFromByteArray(dataBytes[1]);
            }

            // Skips past the title entries to the next count: with one title, i becomes 2, the
            // description count.
            i = titelBytesLength + 1;
            int descriptionBytesLength = BitConverter.ToInt32(dataBytes[i], 0);
            ++i;
            // A negative count, or one larger than the entries left, throws ArgumentException
            // before the array is sized.
            if (descriptionBytesLength < 0 || descriptionBytesLength > dataBytes.Count - i)
            {
                throw new ArgumentException("Description count exceeds the available data");
            }
            model.description = new DescriptionDM[descriptionBytesLength];
            for (int j = 0; j < descriptionBytesLength; j++)
            {
                UtilitiesDM.parseToByteArray(dataBytes[j + i]);
                model.description[j] = DescriptionDM.parseFromByteArray(dataBytes[j + i]);
            }

            // i now points at the image count: with one title and two descriptions, 3 + 2 = 5.
            i += descriptionBytesLength;

            int imageBytesLength = BitConverter.ToInt32(dataBytes[i], 0);
            ++i;
            if (imageBytesLength < 0 || imageBytesLength > dataBytes.Count - i)
            {
                throw new ArgumentException("Image count exceeds the available data");
            }
            model.image = new ImageDM[imageBytesLength];
            for (int j = 0; j < imageBytesLength; j++)
            {
                UtilitiesDM.parseToByteArray(dataBytes[i + j]);
                model.image[j] = ImageDM.parseFromByteArray(dataBytes[i + j]);
            }

            return model;
        }
    }
}
