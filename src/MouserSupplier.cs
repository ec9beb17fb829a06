/*
 * Exposes Mouser as a supplier. It owns one MouserPreferences, hands it to each search handler,
 * builds the site search URL and reloads the preferences when the options state is set.
 */
using SDKSupplier.Mouser;
using DXP;
using SCH;

namespace SDKSupplier
{
    /// <summary>
    /// AutoDispatch gives COM callers a late-bound dispatch interface to this class.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public class MouserSupplier : Supplier
    {
        public const string SupplierName = "Mouser";
        private IClient client;
        private MouserPreferences preferences; 
        
        public MouserSupplier(string sourceName, IClient client)
            : base(sourceName)
        {
            this.client = client;
            preferences = new MouserPreferences(client);
            // Loaded before any handler exists, so the first handler gets initialized settings.
            preferences.Load(null);
        }

        protected override SupplierSearchHandler CreateSupplierSearchHandler()
        {
            // Passes the supplier's own preferences object, so later SetState_OptionsImpl calls
            // change the object the handler holds.
            return new MouserSupplierSearchHandler(this.SourceName(), this.preferences);
        }

        /// <summary>
        /// The part number is escaped for the URL, so a '#' or a space in it is kept.
        /// </summary>
        protected override string DoGetSearchUrl(string argPartNumber)
        {
            return string.Format("http://mouser.com/Search/Refine.aspx?Keyword={0}", System.Uri.EscapeDataString(argPartNumber));
        }

        protected override IOptionsPage GetOptionsPageImpl()
        {
            // Null means this supplier has no options page.
            return null;
        }

        protected override void SetState_OptionsImpl(string argValue)
        {
            base.SetState_OptionsImpl(argValue);
            // A non-empty state string is parsed; null or empty falls back to Load.
            if (!string.IsNullOrEmpty(argValue))
            {
                this.preferences.LoadFromString(argValue);
            }
            else
            {
                this.preferences.Load(null);
            }
        }
    }
}
