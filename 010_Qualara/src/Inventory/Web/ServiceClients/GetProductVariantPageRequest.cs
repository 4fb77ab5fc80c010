/*
 * Paged request with the required Offset and Count and a nullable IncludeOverallEntryCount.
 * Identifiers, product ids, the organizational unit, InShadow and the two property selections are
 * Optional-wrapped and may be omitted.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantPageRequest : IRequest, IGetEntryPageRequestBase
{
  public required int Count { get; set; }
  public Optional<IList<string>> Identifiers { get; set; }
  public bool? IncludeOverallEntryCount { get; set; }
  public Optional<bool> InShadow { get; set; }
  public required int Offset { get; set; }
  public Optional<int> OrganizationalUnitId { get; set; }
  public Optional<ProductVariantPageEntryProperties> PageEntryPropertiesToLoad { get; set; }
  public Optional<IList<int>> ProductIds { get; set; }
  public Optional<ProductVariantProperties> PropertiesToLoad { get; set; }
}
