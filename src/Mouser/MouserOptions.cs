/*
 * Groups one settings-file row's locale, currency and language into a single option.
 */
namespace SDKSupplier.Mouser
{
    public class MouserOptions
    {
        public MouserLocale Locale { get; set; }
        public MouserLanguage Language { get; set; }
        public MouserCurrency Currency { get; set; }
    }
}
