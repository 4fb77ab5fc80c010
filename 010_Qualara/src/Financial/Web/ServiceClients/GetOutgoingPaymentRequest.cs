/*
 * Request that identifies one outgoing payment by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetOutgoingPaymentRequest : IRequest
{
    public required int Id { get; set; }
}
