/*
 * Result of starting data extraction: a result code and a requisition id that may be null.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients
{
    public class StartIncomingEmailMessageDataExtractionResult
    {
        public int? RequisitionId { get; set; }

        public StartIncomingEmailMessageDataExtractionResultCode ResultCode { get; set; }
    }
}
