/*
 * Holds the redirect URL and the click tracker URLs of a native ad.
 */
namespace Lorlevan
{
    public class Links
    {
        public string Url { get; set; }
        public string []Clicktrackers { get; set; }

    }
}
