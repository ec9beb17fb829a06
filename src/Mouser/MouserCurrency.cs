namespace SDKSupplier.Mouser
{
    /// <summary>
    /// A currency and its code, equal by value, so that Distinct() lists each once.
    /// </summary>
    public class MouserCurrency
    {
        public string Currency { get; set; }
        public string CurrencyCode { get; set; }

        public override bool Equals(object obj)
        {
            MouserCurrency other = obj as MouserCurrency;
            return other != null && this.Currency == other.Currency && this.CurrencyCode == other.CurrencyCode;
        }

        public override int GetHashCode()
        {
            return (this.Currency + "|" + this.CurrencyCode).GetHashCode();
        }
    }
}
