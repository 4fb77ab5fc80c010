/*
 * Page of cash-register product projections that implements IPageResult, with nullable overall
 * counts.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class CashRegisterProductProjectionPageResult
    : IPageResult<CashRegisterProductProjection>
{
    public CashRegisterProductProjectionPageResult()
    {
        // Empty by default, so a page with no hits still enumerates without a null check.
        Entries = new List<CashRegisterProductProjection>();
    }

    public IList<CashRegisterProductProjection> Entries { get; set; }
    /// <summary>
    /// Both counts are nullable and may stay null while Entries is filled.
    /// </summary>
    public int? OverallEntryCount { get; set; }
    public int? OverallOriginalEntriesCount { get; set; }
}
