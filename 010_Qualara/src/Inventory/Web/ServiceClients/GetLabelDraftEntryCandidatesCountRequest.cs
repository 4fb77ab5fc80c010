/*
 * Counts label draft entry candidates that match the required AppendixOrFilter criteria within the
 * required stock draft.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetLabelDraftEntryCandidatesCountRequest : IRequest
    {
        public required AppendixOrFilter Criteria { get; set; }

        public required int StockDraftId { get; set; }
    }
}
