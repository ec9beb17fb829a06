/*
 * Holds the Mouser supplier settings and the table of allowed locale, currency and language
 * combinations. LoadFromString fills locale, currency, language, user name and password from a
 * settings string. Locale, Currency and Language fall back to constants when unset. The
 * combination table is parsed from a CSV file in the running assembly's folder and cached in
 * Options on first read. The lookup methods query that cache to list the locales and the
 * currencies or languages offered for one. A single static lock, shared by every instance,
 * serializes settings loading and CSV parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DXP;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace SDKSupplier.Mouser
{
    public class MouserPreferences : SupplierPreferences.SupplierPreferences
    {
        /// <summary>
        /// Key names looked up under the supplier-name section when a settings string is parsed.
        /// </summary>
        public const string LocaleKey = "Locale";
        public const string CurrencyKey = "Currency";
        public const string LanguageKey = "Language";
        public const string UserNameKey = "UserName";
        public const string PasswordKey = "Password";

        /// <summary>
        /// File name only; MouserSettingFile joins it to the folder of the running assembly.
        /// </summary>
        private const string SettingFile = "MouserLocations.csv"; 
        internal const string DefaultLocaleCode = "AU";
        internal const string DefaultCurrency = "USD";
        internal const string DefaultLanguage = "en-US";

        /// <summary>
        /// Static, so parsing in one instance waits for loading or parsing in any other instance.
        /// </summary>
        private static readonly object LockObj = new object();
        private IClient client;


        private string locale = string.Empty;
        /// <summary>
        /// Null until Options is first read or set; a set value replaces the parsed table.
        /// </summary>
        private List<MouserOptions> options;
        private string userName = string.Empty;
        private string password = string.Empty;
        private string currency;
        private string language;

        public MouserPreferences(IClient client)
            : base(client, null, null)
        {
            this.client = client;
        }

        public string MouserSettingFile
        {
            get
            {
                string path = Assembly.GetExecutingAssembly().Location;
                return Path.Combine(Path.GetDirectoryName(path), SettingFile);
            }
        }
        public List<MouserOptions> Options
        {
            get
            {
                // Parses the CSV once and caches the list. A failed read yields an empty list
                // rather than null, so a missing file is not retried on later reads.
                return options ?? (options = GetMouserOptions());
            }
            set { options = value; }
        }

        public string Locale
        {
            get
            {
                // Null and empty both fall back to the default, so clearing the setting gives AU
                // again.
                if (!string.IsNullOrEmpty(locale)) return locale;
                return DefaultLocaleCode;
            }
            set { locale = value; }
        }

        public string UserName
        {
            // Unlike Locale, an empty value is kept here; only null is turned into an empty
            // string.
            get { return userName ?? string.Empty; }
            set { userName = value; }
        }

        public string Password
        {
            get { return password ?? string.Empty; }
            set { password = value; }
        }

        public string Currency
        {
            get
            {
                if (!string.IsNullOrEmpty(currency)) return currency;
                return DefaultCurrency;
            }
            set { currency = value; }
        }

        public string Language
        {
            get
            {
                if (!string.IsNullOrEmpty(language)) return language;
                return DefaultLanguage;
            }
            set { language = value; }
        }

        public override string GetSupplierName()
        {
            // Also used as the section name for every lookup in LoadFromString.
            return "Mouser";
        }

        /// <summary>
        /// No caller passes a path: loading resets every value, so the getters give the defaults.
        /// </summary>
        public override void Load(string path = null)
        {
            this.LoadFromString(null);
        }

        public override void LoadFromString(string data)
        {
            // All five fields are assigned under the shared lock, so two loads cannot interleave
            // their assignments.
            lock (LockObj)
            {
                // Each key falls back to an empty string, which Currency, Language and Locale turn
                // into their defaults when read.
                Currency = GetPropertyFromIni(data, GetSupplierName(), MouserPreferences.CurrencyKey, String.Empty);
                Language = GetPropertyFromIni(data, GetSupplierName(), MouserPreferences.LanguageKey, String.Empty);
                Locale = GetPropertyFromIni(data, GetSupplierName(), MouserPreferences.LocaleKey, String.Empty);
                UserName = GetPropertyFromIni(data, GetSupplierName(), MouserPreferences.UserNameKey, String.Empty);
                Password = GetPropertyFromIni(data, GetSupplierName(), MouserPreferences.PasswordKey, String.Empty);
            }
        }


        public override void Save()
        {
        }

        public List<MouserOptions> GetMouserOptions(string fileName = null)
        {
            lock (LockObj)
            {
                var lines = new List<MouserOptions>();
                try
                {
                    // Null or empty means the CSV in the assembly's folder.
                    if (string.IsNullOrEmpty(fileName))
                    {
                        fileName = MouserSettingFile;
                    }
                    // The whole file is read before parsing; if this throws, the catch returns an
                    // empty list.
                    var fileLinesArr = File.ReadAllLines(fileName);
                    foreach (string line in fileLinesArr)
                    {
                        // Lines starting with a semicolon are treated as comments and skipped.
                        if (!line.StartsWith(";"))
                        {
                            // Matches a comma only when an odd number of quotes follows it, that
                            // is, a comma inside a quoted field. In the line "A, B",X,... the
                            // comma after A has one quote after it, so it becomes %comma% and
                            // survives the split.
                            const string pattern = @",(?=[^""]*""(?:[^""]*""[^""]*"")*[^""]*$)";
                            var regEx = new Regex(pattern);
                            var s = regEx.Replace(line, "%comma%");
                            // Quotes are stripped before splitting, so quoted fields lose their
                            // quotes; the placeholder is turned back into a comma below.
                            var values = s.Replace("\"", string.Empty).Split(',');
                            // Rows with fewer than six fields are dropped; extra fields are
                            // ignored.
                            if (values.Length >= 6)
                            {
                                for (int iterator = 0; iterator < values.Length; iterator++)
                                {
                                    values[iterator] = values[iterator].Replace("%comma%", ",");
                                }
                                // Column order is country, locale code, currency name, currency
                                // code, language name, language code.
                                var options = new MouserOptions
                                {
                                    Locale = new MouserLocale
                                    {
                                        Country = values[0],
                                        LocaleCode = values[1]
                                    },
                                    Currency = new MouserCurrency
                                    {
                                        Currency = values[2],
                                        CurrencyCode = values[3]
                                    },
                                    Language = new MouserLanguage
                                    {
                                        Language = values[4],
                                        LanguageCode = values[5]
                                    }
                                };
                                lines.Add(options);
                            }
                        }
                    }

                }
                catch (Exception)
                {
                }
                // An exception inside the loop ends parsing, but the rows already added are still
                // returned.
                return lines;
            }
        }


        /// <summary>
        /// These lookups read Options, so the CSV is read on first use.
        /// </summary>
        public List<MouserLocale> GetLocales()
        {
            // Distinct relies on MouserLocale's Equals and GetHashCode, so repeated rows for one
            // country collapse only as far as that equality allows.
            return Options.Select(o => o.Locale).Distinct().ToList();
        }

        public List<MouserCurrency> GetCurrencysByLocale(MouserLocale mouserLocale)
        {
            return Options.Where(x => x.Locale.Equals(mouserLocale)).Select(o => o.Currency).Distinct().ToList();
        }
        public List<MouserCurrency> GetCurrencysByLocale(string localeCode)
        {
            // Uses ordinal, case-sensitive equality, so "au" does not match AU; a null code
            // matches nothing and gives an empty list.
            return Options.Where(x => x.Locale.LocaleCode.Equals(localeCode)).Select(o => o.Currency).Distinct().ToList();
        }

        public List<MouserLanguage> GetLanguagesByLocale(MouserLocale mouserLocale)
        {
            // Same filter as the MouserLocale overload of GetCurrencysByLocale, projecting the
            // language column instead.
            return Options.Where(x => x.Locale.Equals(mouserLocale)).Select(o => o.Language).Distinct().ToList();

        }
    }
}
