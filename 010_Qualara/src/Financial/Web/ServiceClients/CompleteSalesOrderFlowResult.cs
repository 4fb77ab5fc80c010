/*
 * Reports a sales order completion flow as a code. Nullable fields hold the dispatch id, the
 * invoice id and identifier, an invoice creation error, a failed invoice booking result and a
 * general error.
 */
using Qualara.Core.Contract.Api.Response;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CompleteSalesOrderFlowResult
    {

        public CompleteSalesOrderFlowResultCode Code { get; set; }

        public CreateInvoiceResult? CreateInvoiceError { get; set; }

        public int? DispatchId { get; set; }

        public Error? Error { get; set; }

        public InvoiceBookResult? InvoiceFailedBookingResult { get; set; }

        public int? InvoiceId { get; set; }

        public string? InvoiceIdentifier { get; set; }
    }
}
