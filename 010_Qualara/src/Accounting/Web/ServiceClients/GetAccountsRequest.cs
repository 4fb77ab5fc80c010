/*
 * Request for accounts by a required list of Ids, optionally restricted to one organizational
 * unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountsRequest : IRequest
{
    public required IList<int> Ids { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }
}
