/*
 * Fetches a single draft by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDraftRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
