/*
 * Request for actor-updated sales order requisitions, given a required actor id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderActorUpdatedRequisitionsRequest : IRequest
{
    public required int ActorId { get; set; }
}
