namespace Qualara.Financial.Web.ServiceClients
{

    /// <summary>
    /// Command for incoming EAN requisition processing result.
    /// </summary>
    public class ProcessIncomingEanRequisitionResult
    {
        /// <summary>
        /// Result code.
        /// </summary>
        public ProcessIncomingEanRequisitionResultCode Code { get; set; }

        /// <summary>
        /// Error string in case of failure.
        /// </summary>
        public string? Error { get; set; }

        /// <summary>
        /// Purchase invoice identifier.
        /// </summary>
        public string? PurchaseInvoiceIdentifier { get; set; }
    }
}
