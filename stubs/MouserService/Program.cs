// Stand-in for the supplier's SOAP search service: answers the plug-in's two operations from the
// catalogue Parts.csv beside it, with prices converted from US dollars.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using SDKSupplier.MouserServiceProxy;

namespace MouserService
{
    public static class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Api = AltiumSearchAPI.Namespace;

        /// <summary>
        /// What one US dollar is worth in each currency of MouserLocations.csv.
        /// </summary>
        private static readonly Dictionary<string, decimal> Rates = new Dictionary<string, decimal>
        {
            { "USD", 1m }, { "AUD", 1.52m }, { "EUR", 0.92m }, { "CAD", 1.37m }, { "CNY", 7.24m },
            { "INR", 83.2m }, { "JPY", 151m }, { "KRW", 1350m }, { "GBP", 0.79m }
        };

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8090/";
            Start(prefix);
            Console.WriteLine("Stand-in search service listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Answers each request on the prefix on a pool thread, for as long as the process runs.
        /// </summary>
        public static void Start(string prefix)
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Parts.csv");
            List<string[]> catalogue = File.ReadLines(file).Skip(1).Select(line => line.Split(',')).ToList();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(state => Answer(context, catalogue));
                }
            }) { IsBackground = true }.Start();
        }

        private static void Answer(HttpListenerContext context, List<string[]> catalogue)
        {
            XElement content;
            try
            {
                XElement operation = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                string name = operation.Name.LocalName;
                Func<string, string> argument = key => (string)operation.Element(Api + key);
                decimal rate;
                if (!Rates.TryGetValue(argument("currencyCode") ?? string.Empty, out rate))
                {
                    throw new ArgumentException("Unknown currency code: " + argument("currencyCode"));
                }
                List<string[]> found;
                int skip = 0;
                int take = int.MaxValue;
                if (name == "KeywordSearchWithCountryCurrencyLanguage")
                {
                    string[] words = (argument("keyword") ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    found = catalogue.Where(p => words.Length > 0 && words.All(word => Contains(string.Join(" ", p.Take(4)), word))).ToList();
                    take = int.Parse(argument("records"));
                    skip = Math.Max(int.Parse(argument("startingRecord")) - 1, 0);
                }
                else if (name == "SearchByManufacturerPartNumberWithCountryCurrencyLanguage")
                {
                    string text = argument("manufacturerPartNumber");
                    found = catalogue.Where(p => Contains(p[0], text) || Contains(p[2], text)).ToList();
                }
                else
                {
                    throw new NotSupportedException("Unknown operation: " + name);
                }
                keywordSearchReturn answer = new keywordSearchReturn
                {
                    numberOfResults = found.Count,
                    products = found.Skip(skip).Take(take).Select(p => new mouserPart
                    {
                        displayName = p[0],
                        manufacturerName = p[1],
                        manufacturerPartNumber = p[2],
                        description = p[3],
                        availability = int.Parse(p[4]),
                        price = Math.Round(decimal.Parse(p[5], CultureInfo.InvariantCulture) * rate, 2)
                    }).ToArray()
                };
                XDocument result = new XDocument();
                using (XmlWriter writer = result.CreateWriter())
                {
                    new XmlSerializer(typeof(keywordSearchReturn), new XmlRootAttribute(name + "Result") { Namespace = Api.NamespaceName }).Serialize(writer, answer);
                }
                content = new XElement(Api + (name + "Response"), result.Root);
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 500;
                content = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message));
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            using (StreamWriter writer = new StreamWriter(context.Response.OutputStream))
            {
                writer.Write(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", content)));
            }
        }

        private static bool Contains(string text, string part)
        {
            return text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
