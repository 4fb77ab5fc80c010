/*
 * A page of cash register log entries. Entries starts as an empty list, and OverallEntryCount is
 * nullable, so a page may carry no total.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterLogEntryPageResult : IPageResult<CashRegisterLogEntry>
{
    public IList<CashRegisterLogEntry> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public CashRegisterLogEntryPageResult()
    {
        Entries = new List<CashRegisterLogEntry>();
    }
}
