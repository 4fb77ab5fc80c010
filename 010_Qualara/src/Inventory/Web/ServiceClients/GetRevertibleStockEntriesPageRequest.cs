/*
 * Paged request in which Offset, Count, FromDate and OrganizationalUnitId are all required and
 * IncludeOverallEntryCount is a nullable flag; it has no Optional-wrapped filters.
 */
using System;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetRevertibleStockEntriesPageRequest : IRequest, IGetEntryPageRequestBase
{
  public required int Count { get; set; }
  public required DateTimeOffset FromDate { get; set; }
  public bool? IncludeOverallEntryCount { get; set; }
  public required int Offset { get; set; }
  public required int OrganizationalUnitId { get; set; }
}
