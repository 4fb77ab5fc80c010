/*
 * A page of cash register transactions for IPageResult. Entries starts as an empty list, while
 * OverallEntryCount may stay null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterTransactionPagedResult : IPageResult<CashRegisterTransaction>
{
    public IList<CashRegisterTransaction> Entries { get; set; } = new List<CashRegisterTransaction>();

    public int? OverallEntryCount { get; set; }
}
