/*
 * Fetches a single creditor category by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetCreditorCategoryRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
