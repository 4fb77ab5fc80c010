/*
 * Request for an actor's creditor category by a required actor Id and an optional organizational
 * unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetActorCreditorCategoryRequest : IRequest
{
    public required int ActorId { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }
}
