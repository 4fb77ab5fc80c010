/*
 * One page of outgoing expenses; the constructor starts Entries empty, and OverallEntryCount is
 * nullable, so a page may come without a total.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OutgoingExpensePageResult : IPageResult<OutgoingExpense>
{
    public IList<OutgoingExpense> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    public OutgoingExpensePageResult()
    {
        Entries = new List<OutgoingExpense>();
    }
}
