/*
 * Fetches a single draft entry by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDraftEntryRequest : IRequest
    {
       public required int Id { get; set; }
    }
}
