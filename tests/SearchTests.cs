/*
 * Drives the supplier through the same calls the host makes and checks both the returned objects
 * and the report lines written under each handle. The local search service listens on the
 * MouserServiceUrl setting, the same key AltiumSearchAPI reads, so the client's requests reach it.
 * xUnit creates a new instance for each test, so every test has its own report writer. Expected
 * parts, counts and prices come from the service's Parts.csv catalogue.
 */
using System.Configuration;
using System.IO;
using System.Linq;
using DXP;
using SCH;
using SDKSupplier;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each search runs through the supplier as the host uses it, against the stand-in service started here.
    /// </summary>
    public class SearchTests
    {
        /// <summary>
        /// Collects all reports of one test, so assertions can pick out lines from several searches
        /// by their handle.
        /// </summary>
        private readonly StringWriter reports = new StringWriter();
        private readonly MouserSupplier supplier = new MouserSupplier(MouserSupplier.SupplierName, new Client());

        static SearchTests()
        {
            // Runs once for the class, before its first test. The listener then keeps running on a
            // background thread for the rest of the run.
            MouserService.Program.Start(ConfigurationManager.AppSettings["MouserServiceUrl"]);
        }

        [Fact]
        public void KeywordSearchPagesThroughAllMatches()
        {
            // Asks for 2 records from start record 1 with handle 7. The local service matches
            // every word case-insensitively in the first four columns and skips startingRecord
            // minus one rows, never fewer than 0. The answer is therefore the first 2 of the 5
            // matches.
            SupplierSearchResults page = (SupplierSearchResults)this.Handler(string.Empty).SearchByKeyword("voltage REGULATOR", 2, 1, null, null, null, 7);

            Assert.Equal(new[] { "926-LM317MDT/NOPB", "584-LT1086CM#PBF" }, page.Select(p => p.GetState_SupplierPartNumber()));
            Assert.Contains("[7] statistics Mouser: 5 found, 2 in this answer", this.reports.ToString());
            Assert.EndsWith("[7] end of keyword search", this.reports.ToString().Trim());

            // Expected to find nothing: the search returns null instead of an empty list and
            // reports no result under handle 8.
            Assert.Null(this.Handler(string.Empty).SearchByKeyword("regulator nothing", 2, 0, null, null, null, 8));
            Assert.Contains("[8] no result", this.reports.ToString());
        }

        [Fact]
        public void ManufacturerPartNumberSearchReportsEveryMatch()
        {
            // The local service matches lm317 case-insensitively anywhere in the supplier or
            // manufacturer part number, so every one of the 3 such rows is expected back.
            SupplierSearchResults results = (SupplierSearchResults)this.Handler(string.Empty).SearchByManufacturerPartNumber("lm317", 3);

            Assert.Equal(3, results.Count);
            Assert.Contains("[3] statistics Mouser: 3 found, 3 in this answer", this.reports.ToString());
            Assert.EndsWith("[3] completed: True", this.reports.ToString().Trim());
        }

        [Fact]
        public void SupplierPartNumberFindsOnlyTheExactPart()
        {
            // 511-LM317 is a prefix of 511-LM317T, so the second call checks that a partial
            // supplier number gives null and a part-not-found report rather than the longer part.
            ISupplierSourceRelationship part = this.Handler(string.Empty).SearchBySupplierPartNumber("511-LM317T", null, 4);

            Assert.Equal("LM317T", part.GetState_ManufacturerPartNumber());
            Assert.Null(this.Handler(string.Empty).SearchBySupplierPartNumber("511-LM317", null, 5));
            Assert.Contains("[5] part not found at Mouser: 511-LM317", this.reports.ToString());
        }

        [Fact]
        public void SettingsAreSentWithEverySearchUntilReset()
        {
            // Both searches reuse one supplier. The EUR price is 0.62 US dollars times the local
            // rate 0.92, which is 0.5704, rounded to 0.57. The second call's USD price shows that
            // empty settings do not keep the earlier EUR.
            ISupplierSourceRelationship euro = this.Handler("[Mouser]\nCurrency=EUR\n").SearchBySupplierPartNumber("511-LM317T", null, 1);
            ISupplierSourceRelationship dollar = this.Handler(string.Empty).SearchBySupplierPartNumber("511-LM317T", null, 1);

            Assert.Equal(new object[] { 0.57m, "EUR", 0.62m, "USD" }, new object[] { euro.GetState_Price(), euro.GetState_Currency(), dollar.GetState_Price(), dollar.GetState_Currency() });
        }

        [Fact]
        public void FailuresAreReportedAsSearchErrors()
        {
            // EU is not one of the local service's currency codes, so the manufacturer search gets
            // a fault with the message expected under handle 1. Both searches are expected to
            // return null and report the failure instead of throwing.
            Assert.Null(this.Handler("[Mouser]\nCurrency=EU").SearchByManufacturerPartNumber("lm317", 1));
            Assert.Null(this.Handler("[Mouser]\nCurrency=EU").SearchByKeyword("lm317", 10, 0, null, null, null, 2));

            Assert.Contains("[1] error: Unknown currency code: EU", this.reports.ToString());
            Assert.Contains("[2] error: Index and length", this.reports.ToString());
        }

        /// <summary>
        /// Reconfigures the shared supplier before each search, since settings are expected to
        /// apply only until the next call, and sends the new handler's reports to this test's
        /// writer; empty text stands for the default settings.
        /// </summary>
        private SupplierSearchHandler Handler(string options)
        {
            this.supplier.SetState_Options(options);
            SupplierSearchHandler handler = this.supplier.GetSupplierSearchHandler();
            handler.Output = this.reports;
            return handler;
        }
    }
}
