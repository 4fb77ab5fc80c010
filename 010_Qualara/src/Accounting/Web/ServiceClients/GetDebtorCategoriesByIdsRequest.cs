/*
 * Fetches debtor categories for a required read-only list of ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDebtorCategoriesByIdsRequest : IRequest
    {
        public required IReadOnlyList<int> Ids { get; set; }
    }
}
