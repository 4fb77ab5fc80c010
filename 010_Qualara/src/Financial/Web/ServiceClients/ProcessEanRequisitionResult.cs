namespace Qualara.Financial.Web.ServiceClients
{

    /// <summary>
    /// Command for EAN requisition processing result.
    /// </summary>
    public class ProcessEanRequisitionResult
    {

        /// <summary>
        /// Invoice EAN requisition.
        /// </summary>
        public InvoiceEanRequisition Requisition { get; set; }

        /// <summary>
        /// Command error code.
        /// </summary>
        public ProcessEanRequisitionResultCode ResultCode { get; set; }
    }

}
