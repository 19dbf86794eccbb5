/*
 * Parses one description entry: the first length-prefixed field is the id and the second the text,
 * both UTF-8. Further fields are ignored, and fewer than two make the List indexer throw.
 */
using System.Collections.Generic;
using System.Text;

namespace Lorlevan
{
    public class DescriptionDM
    {
        public string Id { get; set; }
        public string Text { get; set; }

        public static DescriptionDM parseFromByteArray(byte[] data)
        {
            DescriptionDM model = new DescriptionDM();
            List<byte[]> dataBytes = UtilitiesDM.parseToByteArray(data);

            string id = Encoding.UTF8.GetString(dataBytes[0]);
            string text = Encoding.UTF8.GetString(dataBytes[1]);

            model.Id = id;
            model.Text = text;

            return model;
        }
    }
}
