/*
 * Holds one page of label draft entry candidates plus an overall count. The constructor starts
 * Entries as an empty list, so an empty page is non-null, and OverallEntryCount stays null unless
 * it is set.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetLabelDraftEntryCandidatesPageResult : IPageResult<LabelDraftEntryCandidate>
    {
        public IList<LabelDraftEntryCandidate> Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public GetLabelDraftEntryCandidatesPageResult()
        {
            this.Entries = new List<LabelDraftEntryCandidate>();
        }
    }
}
