/*
 * Paged request tied to a stock draft. Offset, Count, StockDraftId, FirstSettlementDate and
 * ResetOnDate are required in every initializer. The count range and the supplier, unit, category,
 * location, product, variant, identifier and serial-number filters are Optional-wrapped.
 */
using System;
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductsToResetPageRequest : IRequest, IGetEntryPageRequestBase
{
  public required int Count { get; set; }
  public Optional<Range<int?>> CountFilter { get; set; }
  public required DateTimeOffset FirstSettlementDate { get; set; }
  public bool? IncludeOverallEntryCount { get; set; }
  public Optional<IReadOnlyList<int>> MainSupplierActorIds { get; set; }
  public required int Offset { get; set; }
  public Optional<IList<int>> OrganizationalUnitIds { get; set; }
  public Optional<IList<int>> ProductCategoryIds { get; set; }
  public Optional<int> ProductId { get; set; }
  public Optional<string> ProductIdentifier { get; set; }
  public Optional<IList<int>> ProductLocationIds { get; set; }
  public Optional<int> ProductVariantId { get; set; }
  public required DateTimeOffset ResetOnDate { get; set; }
  public Optional<SerialNumberFilter> SerialNumber { get; set; }
  public IList<ProductsToResetSortInfo> SortInfo { get; set; }

  public required int StockDraftId { get; set; }

  public GetProductsToResetPageRequest()
  {
    // SortInfo starts as an empty list rather than null, so sort entries can be appended right
    // after construction.
    SortInfo = new List<ProductsToResetSortInfo>();
  }
}
