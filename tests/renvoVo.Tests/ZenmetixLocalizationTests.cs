/*
 * Tests text lookup through the localization singleton after adding the test assembly's resource
 * texts for the invariant culture. It checks a plain key, a text filled with an argument, a dotted
 * key, the marker returned for an unknown key and the empty result for a null key.
 */
using System.Globalization;
using renvoVo.Localization;
using Xunit;

namespace renvoVo.Tests
{
    public class ZenmetixLocalizationTests
    {
        [Fact]
        public void LooksUpTextsOfAllManagersFirstTextWins()
        {
            ZenmetixLocalization.Init(CultureInfo.InvariantCulture);
            ZenmetixLocalization.AddAssemblyResource(typeof(ZenmetixLocalizationTests).Assembly, "renvoVo.Tests.TestTexts", CultureInfo.InvariantCulture);
            var localization = ZenmetixLocalization.Instance;

            Assert.Equal("Passwort", localization.GetLanguage("Password"));
            Assert.Equal("Converter 2.0", localization.GetLanguage("PageTitle", "2.0"));
            Assert.Equal("Model laden", localization.GetLanguage("Load.Model"));
            // An unknown key comes back as the key with _NO_TRANSLATION appended.
            Assert.Equal("Missing_NO_TRANSLATION", localization.GetLanguage("Missing"));
            Assert.Equal("", localization.GetLanguage(null));
        }
    }
}
