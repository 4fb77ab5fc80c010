/*
 * Request that carries one required Guid, BulkGuid, which must be set at construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoicesBookingStateRequest : IRequest
    {
        public required Guid BulkGuid { get; set; }
    }
}
