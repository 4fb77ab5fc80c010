/*
 * Page of Vipps sales units. Entries starts as an empty list, and OverallEntryCount is nullable
 * for when no total is supplied.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Payments.Web.ServiceClients;

public class VippsSalesUnitPagedResult : IPageResult<VippsSalesUnit>
{
    public IList<VippsSalesUnit> Entries { get; set; } = new List<VippsSalesUnit>();

    public int? OverallEntryCount { get; set; }
}
