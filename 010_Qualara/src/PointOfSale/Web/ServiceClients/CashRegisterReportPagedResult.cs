/*
 * A page of cash register reports. Entries starts as an empty list, and OverallEntryCount may be
 * null when no total is given.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterReportPagedResult : IPageResult<CashRegisterReport>
{
    public IList<CashRegisterReport> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public CashRegisterReportPagedResult()
    {
        Entries = new List<CashRegisterReport>();
    }
}
