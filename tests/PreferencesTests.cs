/*
 * Checks the supplier's search address and the preferences object without calling the search
 * service. The preferences checks cover its table of countries with their currencies and
 * languages, and how settings text is read and reset. Each test builds its own objects from a new
 * Client, so no state passes between tests.
 */
using System.Linq;
using DXP;
using SDKSupplier;
using SDKSupplier.Mouser;
using Xunit;

namespace Tests
{
    public class PreferencesTests
    {
        [Fact]
        public void SearchUrlEscapesThePartNumber()
        {
            MouserSupplier supplier = new MouserSupplier(MouserSupplier.SupplierName, new Client());

            // Expects #, space, & and + to become %23, %20, %26 and %2B; left as they are, these
            // characters would end, split or change the Keyword value.
            Assert.EndsWith("?Keyword=LT1086CM%23PBF%202%26A%2BB", supplier.GetSearchUrl("LT1086CM#PBF 2&A+B"));
        }

        [Fact]
        public void LocationsListEachCountryOnceWithItsCurrenciesAndLanguages()
        {
            MouserPreferences preferences = new MouserPreferences(new Client());

            // The test relies on the gap between 11 locales and 12 entries in Options to show that
            // a country with more than one entry is listed once.
            Assert.Equal(11, preferences.GetLocales().Count);
            Assert.Equal(12, preferences.Options.Count);
            MouserLocale australia = preferences.GetLocales().First();
            Assert.Equal("Australia", australia.Country);
            // Looking up currencies by code and by locale object must give the same list in the
            // same order.
            Assert.Equal(new[] { "USD", "AUD" }, preferences.GetCurrencysByLocale("AU").Select(c => c.CurrencyCode));
            Assert.Equal(new[] { "USD", "AUD" }, preferences.GetCurrencysByLocale(australia).Select(c => c.CurrencyCode));
            Assert.Equal("en-US", preferences.GetLanguagesByLocale(australia).Single().LanguageCode);
            Assert.Contains(new MouserLocale { Country = "Korea, Republic of", LocaleCode = "KR" }, preferences.GetLocales());
        }

        [Fact]
        public void SettingsTextIsReadAndLoadResetsToTheDefaults()
        {
            MouserPreferences preferences = new MouserPreferences(new Client());

            // The [Other] section comes first with its own Locale, so the expected DE shows that
            // keys are taken only from the Mouser section.
            preferences.LoadFromString("[Other]\nLocale=US\n[Mouser]\nLocale=DE\nCurrency=EUR\nLanguage=de-DE\nUserName=ann\nPassword=secret\n");
            Assert.Equal(new[] { "DE", "EUR", "de-DE", "ann", "secret" }, new[] { preferences.Locale, preferences.Currency, preferences.Language, preferences.UserName, preferences.Password });

            // Load with no path is expected to reset every value to its default, including user
            // name and password, and not to keep the text loaded above.
            preferences.Load(null);
            Assert.Equal(new[] { "AU", "USD", "en-US", string.Empty, string.Empty }, new[] { preferences.Locale, preferences.Currency, preferences.Language, preferences.UserName, preferences.Password });
        }
    }
}
