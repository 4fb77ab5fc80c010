/*
 * Fetches a single label draft by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetLabelDraftRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
