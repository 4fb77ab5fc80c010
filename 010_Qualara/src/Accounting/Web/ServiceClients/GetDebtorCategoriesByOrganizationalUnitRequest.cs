/*
 * Asks for debtor categories, with the organizational unit left optional rather than required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDebtorCategoriesByOrganizationalUnitRequest : IRequest
    {
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
