namespace SDKSupplier.Mouser
{
    /// <summary>
    /// A language and its code, equal by value, so that Distinct() lists each once.
    /// </summary>
    public class MouserLanguage
    {
        public string Language { get; set; }
        public string LanguageCode { get; set; }

        public override bool Equals(object obj)
        {
            MouserLanguage other = obj as MouserLanguage;
            return other != null && this.Language == other.Language && this.LanguageCode == other.LanguageCode;
        }

        public override int GetHashCode()
        {
            return (this.Language + "|" + this.LanguageCode).GetHashCode();
        }
    }
}
