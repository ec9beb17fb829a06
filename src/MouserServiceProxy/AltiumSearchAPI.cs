/*
 * Declares the SOAP client for the two search operations the plug-in calls, together with the
 * types carried in its messages. Each operation goes through SoapHttpClientProtocol.Invoke, which
 * sends a document-literal wrapped request in Namespace and attaches AltiumHeaderValue as a SOAP
 * header. Invoke then hands back the answer, which is cast to keywordSearchReturn. The service
 * address is read from the app settings once per process, so every instance posts to the same URL.
 */
using System;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace SDKSupplier.MouserServiceProxy
{
    /// <summary>
    /// SOAP client of the supplier's search service; its address is the host's app setting MouserServiceUrl.
    /// </summary>
    [WebServiceBinding(Name = "AltiumSearchAPISoap", Namespace = AltiumSearchAPI.Namespace)]
    public class AltiumSearchAPI : SoapHttpClientProtocol
    {
        /// <summary>
        /// Serves as the request namespace, the response namespace and the prefix of each
        /// SOAPAction, so it has to match the service exactly.
        /// </summary>
        public const string Namespace = "http://tempuri.org/";

        /// <summary>
        /// Read once, before the first call: under Mono the first SOAP call hands the app settings
        /// to System.Web, which no longer sees the host's config file.
        /// </summary>
        private static readonly string ServiceUrl = ConfigurationManager.AppSettings["MouserServiceUrl"];

        /// <summary>
        /// A missing MouserServiceUrl key leaves ServiceUrl null, and it stays null for the whole
        /// process because the static field is read only once.
        /// </summary>
        public AltiumSearchAPI()
        {
            this.Url = ServiceUrl;
        }

        public AltiumHeader AltiumHeaderValue { get; set; }

        [SoapHeader("AltiumHeaderValue")]
        [SoapDocumentMethod(Namespace + "SearchByManufacturerPartNumberWithCountryCurrencyLanguage", RequestNamespace = Namespace,
            ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public keywordSearchReturn SearchByManufacturerPartNumberWithCountryCurrencyLanguage(string manufacturerPartNumber, string countryCode, string currencyCode, string languageCode)
        {
            // Invoke returns the response's values as an array, and the operation's single return
            // value is at index 0.
            return (keywordSearchReturn)this.Invoke("SearchByManufacturerPartNumberWithCountryCurrencyLanguage",
                new object[] { manufacturerPartNumber, countryCode, currencyCode, languageCode })[0];
        }

        [SoapHeader("AltiumHeaderValue")]
        [SoapDocumentMethod(Namespace + "KeywordSearchWithCountryCurrencyLanguage", RequestNamespace = Namespace,
            ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public keywordSearchReturn KeywordSearchWithCountryCurrencyLanguage(string keyword, int records, int startingRecord, Options searchOptions, string countryCode, string currencyCode, string languageCode)
        {
            // Invoke matches this array to the method's parameters by position, so the order has
            // to follow the signature exactly.
            return (keywordSearchReturn)this.Invoke("KeywordSearchWithCountryCurrencyLanguage",
                new object[] { keyword, records, startingRecord, searchOptions, countryCode, currencyCode, languageCode })[0];
        }
    }

    /// <summary>
    /// Attached to both operations because their SoapHeader attributes name the AltiumHeaderValue
    /// property.
    /// </summary>
    public class AltiumHeader : SoapHeader
    {
        public UserInfo UserInfo { get; set; }

        public AccountInfo AccountInfo { get; set; }
    }

    public class UserInfo
    {
        public string MouserLoginName { get; set; }

        public string MouserPassword { get; set; }

        public DateTime TimeStamp { get; set; }
    }

    public class AccountInfo
    {
        public string PartnerID { get; set; }
    }

    public enum Options
    {
        None
    }

    public class keywordSearchReturn
    {
        public long numberOfResults { get; set; }

        public mouserPart[] products { get; set; }
    }

    /// <summary>
    /// One part; displayName is the supplier's part number and price is in the requested currency.
    /// </summary>
    public class mouserPart
    {
        public string displayName { get; set; }

        public string manufacturerName { get; set; }

        public string manufacturerPartNumber { get; set; }

        public string description { get; set; }

        public int availability { get; set; }

        public decimal price { get; set; }
    }
}
