/*
 * Paged request in which the required Offset and Count pick the page and IncludeOverallEntryCount
 * is a plain nullable bool. Id lists, product ids and ModifiedAfter are Optional-wrapped filters.
 */
using System;
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantInfoPageRequest : IRequest, IGetEntryPageRequestBase
{
  public required int Count { get; set; }
  public Optional<IList<int>> ExcludedIds { get; set; }
  public Optional<IList<int>> Ids { get; set; }
  public bool? IncludeOverallEntryCount { get; set; }
  public Optional<DateTimeOffset> ModifiedAfter { get; set; }
  public required int Offset { get; set; }
  public Optional<List<int>> ProductIds { get; set; }
}
