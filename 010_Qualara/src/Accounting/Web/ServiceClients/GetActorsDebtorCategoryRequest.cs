/*
 * Request for the debtor categories of a required list of ActorToOrganizationalUnit entries.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetActorsDebtorCategoryRequest : IRequest
{
    public required IList<ActorToOrganizationalUnit> Actors { get; set; }
}
