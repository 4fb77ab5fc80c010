/*
 * Pages label draft entry candidates for a required StockDraftId and DraftEntryFilter, with Offset
 * and Count required; DraftEntryIds is Optional, and IncludeOverallEntryCount is a nullable bool.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetLabelDraftEntryCandidatesPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }

        public Optional<EntryIds> DraftEntryIds { get; set; }

        public required DraftEntryFilter Filter { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public required int StockDraftId { get; set; }
    }
}
