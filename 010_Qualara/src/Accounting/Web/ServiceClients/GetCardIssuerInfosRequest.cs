/*
 * Selects card issuer infos through optional id lists to include or exclude, optionally limited to
 * one organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetCardIssuerInfosRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }
        public Optional<IList<int>> IdsToExclude { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
