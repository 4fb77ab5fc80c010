/*
 * Looks up a draft by its required identifier string, optionally within one organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDraftByIdentifierRequest : IRequest
    {
        public required string Identifier { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
