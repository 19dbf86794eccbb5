/*
 * Checks the localization and right-to-left helpers. A label with a UILocalize key takes its
 * English text after one frame and follows later language changes. RtlFix shapes Persian text,
 * moves a leading mark, and leaves Latin text unchanged.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// UILocalize and UPersianUtils live in Code.cs, so these run once Code.cs is in the build.
    /// </summary>
    public class LanguageCodeTests
    {
        [Fact]
        public void LabelsTakeTheirTextAndChangeWithTheLanguage()
        {
            GameRecorder.ResetEngine();
            var label = new GameObject("Label").AddComponent<Text>();
            label.gameObject.AddComponent<UILocalize>().key = "Main_Menu_Home";
            Host.Frame();
            Assert.Equal("Home", label.text);

            // No frame runs after the switch, so the label must update as soon as the language is
            // set.
            Localization.language = Language.LanguageTypes.Farsi.ToString();
            Assert.Equal("خانه", label.text);
            Localization.language = Language.LanguageTypes.English.ToString();
            Assert.Equal("Home", label.text);
        }

        [Fact]
        public void RtlFixShapesPersianLettersAndMovesALeadingMark()
        {
            Assert.Equal("\uFE8F\uFE8E\uFE98\uFEDB", "کتاب".RtlFix());
            Assert.Equal("! \uFEE1\uFEFC\uFEB3", "!سلام".RtlFix());
            Assert.Equal("hello", "hello".RtlFix());
        }
    }
}
