/*
 * Adapts one mouserPart from the service's answer to the host's ISupplierSourceRelationship. Each
 * getter reads one field of the wrapped part, and the currency code, which the part does not
 * carry, is stored beside it.
 */
using SDKSupplier.MouserServiceProxy;

namespace SDKSupplier.Mouser
{
    /// <summary>
    /// One part of the service's answer, as the host reads it; the price is in the given currency.
    /// </summary>
    public class MouserSupplierSourceRelationship : SCH.ISupplierSourceRelationship
    {
        private mouserPart part;
        private string currencyCode;

        /// <summary>
        /// Keeps a reference to the part, so the getters read its fields when they are called. A
        /// null part makes every getter except GetState_Currency throw.
        /// </summary>
        public MouserSupplierSourceRelationship(mouserPart part, string currencyCode)
        {
            this.part = part;
            this.currencyCode = currencyCode;
        }

        public string GetState_SupplierPartNumber()
        {
            return this.part.displayName;
        }

        public string GetState_ManufacturerName()
        {
            return this.part.manufacturerName;
        }

        public string GetState_ManufacturerPartNumber()
        {
            return this.part.manufacturerPartNumber;
        }

        public string GetState_Description()
        {
            return this.part.description;
        }

        public int GetState_Stock()
        {
            return this.part.availability;
        }

        public decimal GetState_Price()
        {
            return this.part.price;
        }

        public string GetState_Currency()
        {
            return this.currencyCode;
        }
    }
}
