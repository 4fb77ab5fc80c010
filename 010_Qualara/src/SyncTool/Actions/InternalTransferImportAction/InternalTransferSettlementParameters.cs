namespace Qualara.SyncTool.Actions.InternalTransferImportAction
{
    /// <summary>
    /// Optional settlement parameter names consumed by the internal transfer
    /// settlement.
    /// </summary>
    public static class InternalTransferSettlementParameters
    {
        /// <summary>Product identifier used for generated invoice lines.</summary>
        public const string InvoiceProduct = "InvoiceProduct";

        /// <summary>Product identifier used for generated text lines.</summary>
        public const string TextProduct = "TextProduct";

        /// <summary>"OuIdentifier:CustomerIdentifier" mappings.</summary>
        public const string OuCustomerMapping = "OuCustomerMapping";

        /// <summary>"OuIdentifier:SupplierIdentifier" mappings.</summary>
        public const string OuSupplierMapping = "OuSupplierMapping";

        /// <summary>"true" → also book the delivery notes, not just deliver.</summary>
        public const string ShouldAutoBook = "ShouldAutoBook";

        /// <summary>Optional YYYY-MM-DD lower bound.</summary>
        public const string OptionalFromDate = "OptionalFromDate";

        /// <summary>Optional YYYY-MM-DD upper bound.</summary>
        public const string OptionalToDate = "OptionalToDate";
    }
}
