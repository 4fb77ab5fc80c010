/*
 * Request for all card issuers, optionally scoped to one organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAllCardIssuersRequest : IRequest
{
    public Optional<int> OrganizationalUnitId { get; set; }
}
