/*
 * Fetches a single debtor category by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDebtorCategoryRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
