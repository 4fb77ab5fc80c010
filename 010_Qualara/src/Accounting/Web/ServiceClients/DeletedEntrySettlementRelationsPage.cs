/*
 * One page of deleted settlement relations; Entries starts as an empty list, and OverallEntryCount
 * is nullable, so a page can arrive without a total.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeletedEntrySettlementRelationsPage : IPageResult<DeletedEntrySettlementRelation>
{
    public IList<DeletedEntrySettlementRelation> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    public DeletedEntrySettlementRelationsPage()
    {
        Entries = new List<DeletedEntrySettlementRelation>();
    }
}
