/*
 * Request holding one required integer InvoiceId, which must be set at construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceInstanceRentalsRequest : IRequest
    {
        public required int InvoiceId { get; set; }
    }
}
