/*
 * One page of recalculation operations as an IPageResult, with a nullable overall entry count;
 * Entries starts as an empty list.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RecalculateStockConsumptionOperationPageResult : IPageResult<RecalculateStockConsumptionOperation>
{
    public IList<RecalculateStockConsumptionOperation> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    public RecalculateStockConsumptionOperationPageResult()
    {
        Entries = new List<RecalculateStockConsumptionOperation>();
    }
}
