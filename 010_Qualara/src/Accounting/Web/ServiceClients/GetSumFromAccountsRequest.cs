/*
 * Request with an Optional list of integer Ids and an Optional OrganizationalUnitId. Neither is
 * required, so both may be omitted.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetSumFromAccountsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Optional<System.Collections.Generic.IList<int>> Ids { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
}
