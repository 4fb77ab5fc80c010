/*
 * Paged request with the required Offset and Count, a nullable IncludeOverallEntryCount and an
 * Optional-wrapped list of StockAdjustmentRequisitionState values in States.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockAdjustmentRequisitionsPageRequest : IRequest, IGetEntryPageRequestBase
{
  public required int Count { get; set; }
  public bool? IncludeOverallEntryCount { get; set; }
  public required int Offset { get; set; }
  public Optional<IList<StockAdjustmentRequisitionState>> States { get; set; }
}
