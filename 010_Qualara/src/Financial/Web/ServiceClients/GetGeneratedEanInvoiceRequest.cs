/*
 * Request message holding one required integer Id, which must be set at construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetGeneratedEanInvoiceRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
