/*
 * Runs the plug-in from the command line the way the host would. An optional -o file supplies the
 * settings text, and then one command runs. The command either lists the supplier's locations or
 * builds a MouserSupplier, passes it the settings through SetState_Options and starts one search
 * through its search handler. The value each search returns is ignored, so all output comes from
 * what the handler reports. The exit code is 0 when a command ran and 1 when the arguments don't
 * fit the usage line.
 */
using System;
using System.IO;
using System.Linq;
using DXP;
using SCH;
using SDKSupplier;
using SDKSupplier.Mouser;

namespace Example
{
    /// <summary>
    /// Does the host tool's part: creates the supplier, hands it the stored options and runs one job.
    /// </summary>
    public static class Program
    {
        private const string Usage = "usage: Example.exe [-o options.ini] url PART | keyword WORDS [PAGE] | mpn PART | spn PART | locations";

        public static int Main(string[] args)
        {
            string options = string.Empty;
            // -o counts only as the first two arguments, and they are then dropped so that args[0]
            // holds the command in every later step; without -o the settings text stays empty.
            if (args.Length > 1 && args[0] == "-o")
            {
                options = File.ReadAllText(args[1]);
                args = args.Skip(2).ToArray();
            }
            string command = args.Length > 0 ? args[0] : string.Empty;
            // locations needs no argument and no settings, so it is handled before the check that
            // at least two arguments remain.
            if (command == "locations")
            {
                MouserPreferences preferences = new MouserPreferences(new Client());
                foreach (MouserLocale locale in preferences.GetLocales())
                {
                    Console.WriteLine("{0} ({1}): {2}; {3}", locale.Country, locale.LocaleCode,
                        string.Join(", ", preferences.GetCurrencysByLocale(locale).Select(c => c.Currency + " " + c.CurrencyCode)),
                        string.Join(", ", preferences.GetLanguagesByLocale(locale).Select(l => l.Language + " " + l.LanguageCode)));
                }
                return 0;
            }
            // Every other command needs its argument in args[1], and an empty command line also
            // ends here with the usage text.
            if (args.Length < 2)
            {
                Console.WriteLine(Usage);
                return 1;
            }
            MouserSupplier supplier = new MouserSupplier(MouserSupplier.SupplierName, new Client());
            supplier.SetState_Options(options);
            SupplierSearchHandler handler = supplier.GetSupplierSearchHandler();
            switch (command)
            {
                case "url":
                    Console.WriteLine(supplier.GetSearchUrl(args[1]));
                    break;
                case "keyword":
                    // Asks for 10 records. The optional third argument goes in unchanged as the
                    // start record, or 0 when absent, and int.Parse throws if it is not a number.
                    // Handle 1 tags each report.
                    handler.SearchByKeyword(args[1], 10, args.Length > 2 ? int.Parse(args[2]) : 0, null, null, null, 1);
                    break;
                case "mpn":
                    handler.SearchByManufacturerPartNumber(args[1], 1);
                    break;
                case "spn":
                    handler.SearchBySupplierPartNumber(args[1], null, 1);
                    break;
                // An unknown command that has an argument gets the same usage text and exit code 1
                // as a command line that is too short.
                default:
                    Console.WriteLine(Usage);
                    return 1;
            }
            return 0;
        }
    }
}
