// Stand-in for the host design tool's supplier SDK: the types the plug-in uses. The host shows each
// report as one line with its handle.
using System;
using System.Collections.Generic;
using System.IO;
using DXP;

namespace SCH
{
    public interface ISupplierSourceRelationship
    {
        string GetState_SupplierPartNumber();

        string GetState_ManufacturerName();

        string GetState_ManufacturerPartNumber();

        string GetState_Description();

        int GetState_Stock();

        decimal GetState_Price();

        string GetState_Currency();
    }

    public interface ISupplierSearchResults
    {
    }

    public interface ISupplierCategory
    {
    }

    public interface ISupplierCategoryParameters
    {
    }

    public class SupplierSearchResults : List<ISupplierSourceRelationship>, ISupplierSearchResults
    {
        private SupplierSearchStatistics statistics;

        public void SetSearchStatistics(SupplierSearchStatistics statistics)
        {
            this.statistics = statistics;
        }
    }

    public class SupplierSearchStatistics
    {
        internal string SupplierName;
        internal int RecordCount;
        internal int SearchResultCount;

        public SupplierSearchStatistics(string supplierName)
        {
            this.SupplierName = supplierName;
        }

        public void SetState_RecordCount(int count)
        {
            this.RecordCount = count;
        }

        public void SetState_SearchResultCount(int count)
        {
            this.SearchResultCount = count;
        }
    }

    /// <summary>
    /// What the host calls on a supplier, each handed on to the member the supplier overrides.
    /// </summary>
    public abstract class Supplier
    {
        private string sourceName;

        protected Supplier(string sourceName)
        {
            this.sourceName = sourceName;
        }

        public string SourceName()
        {
            return this.sourceName;
        }

        public SupplierSearchHandler GetSupplierSearchHandler()
        {
            return this.CreateSupplierSearchHandler();
        }

        public string GetSearchUrl(string partNumber)
        {
            return this.DoGetSearchUrl(partNumber);
        }

        public IOptionsPage GetOptionsPage()
        {
            return this.GetOptionsPageImpl();
        }

        public void SetState_Options(string value)
        {
            this.SetState_OptionsImpl(value);
        }

        protected abstract SupplierSearchHandler CreateSupplierSearchHandler();

        protected abstract string DoGetSearchUrl(string partNumber);

        protected abstract IOptionsPage GetOptionsPageImpl();

        protected virtual void SetState_OptionsImpl(string value)
        {
        }
    }

    /// <summary>
    /// The searches the host starts, and the reports through which it hears of them.
    /// </summary>
    public abstract class SupplierSearchHandler
    {
        protected SupplierSearchHandler(string supplierName)
        {
            this.SupplierName = supplierName;
            this.Output = Console.Out;
        }

        public string SupplierName { get; private set; }

        /// <summary>
        /// Where the host shows the reports.
        /// </summary>
        public TextWriter Output { get; set; }

        public abstract ISupplierSourceRelationship SearchBySupplierPartNumber(string argSupplierPartNumber, ITransportSet argSkipOptions, uint argHandle);

        public abstract ISupplierSearchResults SearchByManufacturerPartNumber(string argManufacturerPartNumber, uint argHandle);

        public abstract ISupplierSearchResults SearchByKeyword(string argKeywords, int argRecordCount, int argStartRecord, ITransportSet argSearchFilters, object argCategory, object argParametricFilters, uint argHandle);

        public abstract ISupplierCategoryParameters GetCategoryParameters(ISupplierCategory argCategory, uint argHandle);

        protected void ReportSearchResult(ISupplierSourceRelationship part, uint handle)
        {
            this.Report(handle, string.Format("result {0} | {1} {2} | {3} | stock {4} | {5} {6}", part.GetState_SupplierPartNumber(),
                part.GetState_ManufacturerName(), part.GetState_ManufacturerPartNumber(), part.GetState_Description(),
                part.GetState_Stock(), part.GetState_Price(), part.GetState_Currency()));
        }

        protected void ReportSearchCompleted(uint handle, bool success)
        {
            this.Report(handle, "completed: " + success);
        }

        protected void ReportSearchError(string message, uint handle)
        {
            this.Report(handle, "error: " + message);
        }

        protected void ReportSearchPartNotFound(string supplierName, string partNumber, uint handle)
        {
            this.Report(handle, string.Format("part not found at {0}: {1}", supplierName, partNumber));
        }

        protected void ReportSearchStatistics(SupplierSearchStatistics statistics, uint startTicks, uint handle)
        {
            this.Report(handle, string.Format("statistics {0}: {1} found, {2} in this answer, {3} ms", statistics.SupplierName,
                statistics.RecordCount, statistics.SearchResultCount, (uint)Environment.TickCount - startTicks));
        }

        protected void ReportNoSearchResult(uint handle)
        {
            this.Report(handle, "no result");
        }

        protected void ReportEndSearchByKeyWord(uint handle)
        {
            this.Report(handle, "end of keyword search");
        }

        private void Report(uint handle, string text)
        {
            this.Output.WriteLine("[{0}] {1}", handle, text);
        }
    }
}
