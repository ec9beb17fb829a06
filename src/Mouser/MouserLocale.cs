namespace SDKSupplier.Mouser
{
    /// <summary>
    /// A country and its code, equal by value, so that Distinct() lists each once.
    /// </summary>
    public class MouserLocale
    {
        public string Country { get; set; }
        public string LocaleCode { get; set; }

        public override bool Equals(object obj)
        {
            MouserLocale other = obj as MouserLocale;
            return other != null && this.Country == other.Country && this.LocaleCode == other.LocaleCode;
        }

        public override int GetHashCode()
        {
            return (this.Country + "|" + this.LocaleCode).GetHashCode();
        }
    }
}
