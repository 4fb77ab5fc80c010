namespace Qualara.SyncTool.Actions.SettlementActions
{
    /// <summary>
    /// Optional settlement parameter names consumed by the classic settlement.
    /// </summary>
    public static class SettlementParameters
    {
        /// <summary>Product identifier used for generated invoice lines.</summary>
        public const string InvoiceProduct = "InvoiceProduct";

        /// <summary>Product identifier used for generated text lines.</summary>
        public const string TextProduct = "TextProduct";

        /// <summary>"OuIdentifier:CustomerIdentifier" mappings.</summary>
        public const string OuCustomerMapping = "OuCustomerMapping";

        /// <summary>"OuIdentifier:SupplierIdentifier" mappings.</summary>
        public const string OuSupplierMapping = "OuSupplierMapping";

        /// <summary>Optional YYYY-MM-DD lower bound.</summary>
        public const string OptionalFromDate = "OptionalFromDate";

        /// <summary>Optional YYYY-MM-DD upper bound.</summary>
        public const string OptionalToDate = "OptionalToDate";

        /// <summary>"true" → the collecting side also creates the purchase invoice.</summary>
        public const string CreatePurchaseInvoice = "CreatePurchaseInvoice";

        /// <summary>Decimal discount percentage applied to the settlement lines.</summary>
        public const string DiscountPct = "DiscountPct";

        /// <summary>"true" → all amounts settle without VAT.</summary>
        public const string ExemptVat = "ExemptVat";

        /// <summary>Settlement cycle: "Month" or "Quarter".</summary>
        public const string SettlementPeriod = "SettlementPeriod";

        /// <summary>Day used for the settlement deadline.</summary>
        public const string SettlementDay = "SettlementDay";
    }

    /// <summary>
    /// Settlement cycle kind, parsed from the SettlementPeriod parameter.
    /// </summary>
    public enum SettlementPeriodKind
    {
        /// <summary>
        /// Any value other than Month or Quarter has no member here; 0 is the enum default, so an
        /// unset value reads as Month.
        /// </summary>
        Month = 0,
        Quarter = 1,
    }
}
