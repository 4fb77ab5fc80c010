/*
 * A page of cash registers. Entries starts as an empty list, and the overall count may be null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterPagedResult : IPageResult<CashRegister>
{
    public IList<CashRegister> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public CashRegisterPagedResult()
    {
        Entries = new List<CashRegister>();
    }
}
