/*
 * Fetches a single label draft entry by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetLabelDraftEntryRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
