namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Represents the export state of an appendix attachment to e-conomic system.
    /// </summary>
    public enum AttachmentExportToEconomicStateKind
    {
        /// <summary>
        /// The attachment file has been successfully exported to e-conomic.
        /// </summary>
        Exported = 1,

        /// <summary>
        /// The attachment file has not been exported to e-conomic.
        /// </summary>
        NotExported,

        /// <summary>
        /// The attachment file doesn't exist in the database or the access is denied.
        /// </summary>
        NotAvailable
    }
}
