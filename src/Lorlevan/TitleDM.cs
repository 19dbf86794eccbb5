/*
 * Parses the title entry the same way as a description: field 0 is the UTF-8 id, field 1 the UTF-8
 * text, and later fields are ignored.
 */
using System.Collections.Generic;
using System.Text;

namespace Lorlevan
{
    public class TitleDM
    {
        public string Id { get; set; }
        public string Text { get; set; }

        public static TitleDM parseFromByteArray(byte[] data)
        {
            TitleDM model = new TitleDM();
            List<byte[]> dataBytes = UtilitiesDM.parseToByteArray(data);

            string id = Encoding.UTF8.GetString(dataBytes[0]);
            string text = Encoding.UTF8.GetString(dataBytes[1]);

            model.Id = id;
            model.Text = text;

            return model;
        }
    }
}
