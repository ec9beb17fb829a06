/*
 * Runs part searches against the supplier's web service and reports each outcome to the base
 * search handler through its Report* callbacks. Every search builds a new service proxy, attaches
 * a credential header from GetAltiumHeader, and sends the locale, currency and language held in
 * the shared preferences. Each returned product becomes a MouserSupplierSourceRelationship priced
 * in the code from Get3DigitCurrencyCode. Errors are caught, reported with the exception message
 * against the caller's handle, and turned into a null result.
 */
using System;
using System.Linq;
using SDK = SDKSupplier.MouserServiceProxy;

namespace SDKSupplier.Mouser
{
    public class MouserSupplierSearchHandler : SCH.SupplierSearchHandler
    {
        // This is now fixed from Mouser - Do not allow it to be changed, even for future
        private const string MouserPartnerId = "YOUR-PARTNER-ID";

        private string sourceName;
        /// <summary>
        /// Credentials and regional settings read by every search and by the header builder; they
        /// are not copied, so later changes to this object affect later calls.
        /// </summary>
        private MouserPreferences preferences;

        public MouserSupplierSearchHandler(string supplierName, MouserPreferences preferences)
            : base(supplierName)
        {
            this.sourceName = supplierName;
            this.preferences = preferences;
        }

        #region SupplierSearchHandler       
        /// <summary>
        /// Queries the manufacturer-part-number search, then keeps only the first product whose
        /// displayName exactly and case-sensitively equals the given number. Other partial matches
        /// are dropped. When nothing matches, only the not-found report is sent, with no completion
        /// report, and null is returned.
        /// </summary>
        public override SCH.ISupplierSourceRelationship SearchBySupplierPartNumber(string argSupplierPartNumber, DXP.ITransportSet argSkipOptions, uint argHandle)
        {
     
            try
            {
                SDKSupplier.MouserServiceProxy.AltiumSearchAPI api = new SDKSupplier.MouserServiceProxy.AltiumSearchAPI();

                api.AltiumHeaderValue = this.GetAltiumHeader();

                SDKSupplier.MouserServiceProxy.keywordSearchReturn response = api.SearchByManufacturerPartNumberWithCountryCurrencyLanguage(argSupplierPartNumber, this.preferences.Locale, this.preferences.Currency, this.preferences.Language);

                // A lookup for "ABC1" that returns only "ABC10" yields no match here.
                var mouserPart = response.products.FirstOrDefault(p => p.displayName.Equals(argSupplierPartNumber));
                if (mouserPart == null)
                {
                    // No part found
                    this.ReportSearchPartNotFound(this.SupplierName, argSupplierPartNumber, argHandle);
                    return null;
                }
                MouserSupplierSourceRelationship sourceRelationship = new MouserSupplierSourceRelationship(mouserPart, this.Get3DigitCurrencyCode());
                base.ReportSearchResult(sourceRelationship, argHandle);
                base.ReportSearchCompleted(argHandle, true);
                return sourceRelationship;
            }
            catch (Exception ex)
            {
                this.ReportSearchError(ex.Message, argHandle);
                return null;
            }

        }

        /// <summary>
        /// Statistics are reported before any single result, and completion is reported last. The
        /// caller sees the total record count next to the number of products actually returned.
        /// </summary>
        public override SCH.ISupplierSearchResults SearchByManufacturerPartNumber(string argManufacturerPartNumber, uint argHandle)
        {
            try
            {
                uint startTicks = (uint)Environment.TickCount;
                SDKSupplier.MouserServiceProxy.AltiumSearchAPI api = new SDKSupplier.MouserServiceProxy.AltiumSearchAPI();
                api.AltiumHeaderValue = this.GetAltiumHeader();

                SDKSupplier.MouserServiceProxy.keywordSearchReturn response = api.SearchByManufacturerPartNumberWithCountryCurrencyLanguage(argManufacturerPartNumber, this.preferences.Locale, this.preferences.Currency, this.preferences.Language);

                // numberOfResults is the total the service says it holds, which can be larger than
                // the products array in this reply.
                int recordCount = (int)response.numberOfResults;

                SCH.SupplierSearchStatistics statistics = new SCH.SupplierSearchStatistics(this.SupplierName);
                statistics.SetState_RecordCount(recordCount);
                statistics.SetState_SearchResultCount(response.products.Length);
                SCH.SupplierSearchResults searchResults = new SCH.SupplierSearchResults();

                searchResults.SetSearchStatistics(statistics);

                base.ReportSearchStatistics(statistics, startTicks, argHandle);

                foreach (var mouserPart in response.products)
                {
                    MouserSupplierSourceRelationship sourceRelationship = new MouserSupplierSourceRelationship(mouserPart, this.Get3DigitCurrencyCode());
                    base.ReportSearchResult(sourceRelationship, argHandle);
                    searchResults.Add(sourceRelationship);
                }

                base.ReportSearchCompleted(argHandle, true);
                return searchResults;
            }
            catch (Exception ex)
            {
                base.ReportSearchError(ex.Message, argHandle);
                return null;
            }
        }

        /// <summary>
        /// Works like the manufacturer search but pages through results and ends with the
        /// keyword-specific end report rather than the completion report.
        /// </summary>
        public override SCH.ISupplierSearchResults SearchByKeyword(string argKeywords, int argRecordCount, int argStartRecord, DXP.ITransportSet argSearchFilters, object argCategory, object argParametricFilters, uint argHandle)
        {
            try
            {
                uint startTicks = (uint)Environment.TickCount;
                // Converts a zero-based page index into a one-based record offset; page 0 stays 0.
                // For example, page 2 with 10 records per page gives (2 × 10) + 1 = 21.
                if (argStartRecord != 0)
                {
                    argStartRecord = (argStartRecord * argRecordCount) + 1;
                }
                SDKSupplier.MouserServiceProxy.Options option = SDKSupplier.MouserServiceProxy.Options.None;
                SDKSupplier.MouserServiceProxy.AltiumSearchAPI api = new SDKSupplier.MouserServiceProxy.AltiumSearchAPI();

                api.AltiumHeaderValue = this.GetAltiumHeader();

                // This call passes the trimmed three-letter currency code, while the part-number
                // searches pass preferences.Currency unchanged.
                SDKSupplier.MouserServiceProxy.keywordSearchReturn response = api.KeywordSearchWithCountryCurrencyLanguage(argKeywords, argRecordCount, argStartRecord, option, this.preferences.Locale, this.Get3DigitCurrencyCode(), this.preferences.Language);

                // An empty or missing reply is reported as no result and returns null before any
                // statistics are built.
                if (response == null || response.products.Length == 0)
                {
                    base.ReportNoSearchResult(argHandle);
                    return null;
                }

                int recordCount = (int)response.numberOfResults;

                SCH.SupplierSearchStatistics statistics = new SCH.SupplierSearchStatistics(this.SupplierName);
                statistics.SetState_RecordCount(recordCount);
                statistics.SetState_SearchResultCount(response.products.Length);
                SCH.SupplierSearchResults searchResults = new SCH.SupplierSearchResults();

                searchResults.SetSearchStatistics(statistics);

                base.ReportSearchStatistics(statistics, startTicks, argHandle);

                foreach (var mouserPart in response.products)
                {
                    MouserSupplierSourceRelationship sourceRelationship = new MouserSupplierSourceRelationship(mouserPart, this.Get3DigitCurrencyCode());
                    base.ReportSearchResult(sourceRelationship, argHandle);
                    searchResults.Add(sourceRelationship);
                }

                base.ReportEndSearchByKeyWord(argHandle);

                return searchResults;
            }
            catch (Exception ex)
            {
                base.ReportSearchError(ex.Message, argHandle);
                return null;
            }
        }

        /// <summary>
        /// Category parameters are not offered by this handler; callers always get null.
        /// </summary>
        public override SCH.ISupplierCategoryParameters GetCategoryParameters(SCH.ISupplierCategory argCategory, uint argHandle)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Builds a new header on each call, so the timestamp is the moment of the request. Login
        /// name and password come from preferences, and the partner identifier is the fixed
        /// constant.
        /// </summary>
        public SDKSupplier.MouserServiceProxy.AltiumHeader GetAltiumHeader()
        {
            SDKSupplier.MouserServiceProxy.AltiumHeader header = new SDKSupplier.MouserServiceProxy.AltiumHeader();
            header.UserInfo = new SDKSupplier.MouserServiceProxy.UserInfo();
            header.UserInfo.MouserLoginName = this.preferences.UserName;
            header.UserInfo.MouserPassword = this.preferences.Password;
            header.UserInfo.TimeStamp = System.DateTime.Now;

            header.AccountInfo = new SDKSupplier.MouserServiceProxy.AccountInfo();
            header.AccountInfo.PartnerID = MouserPartnerId;
            return header;
        }

        /// <summary>
        /// Falls back to "USD" when no currency is set; otherwise keeps the first three characters,
        /// so "EUR" stays "EUR". A value shorter than three characters makes Substring throw, and
        /// inside a search that exception is reported as a search error.
        /// </summary>
        public string Get3DigitCurrencyCode()
        {
            return string.IsNullOrEmpty(preferences.Currency) ? "USD" : preferences.Currency.Substring(0, 3);
        }
    }
}
