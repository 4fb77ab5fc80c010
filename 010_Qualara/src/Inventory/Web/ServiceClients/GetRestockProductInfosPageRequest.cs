/*
 * Paged request with the required Offset and Count and a nullable IncludeOverallEntryCount. The
 * two search patterns, the stock organizational unit and SupplierId are Optional-wrapped filters
 * that callers may omit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetRestockProductInfosPageRequest : IRequest, IGetEntryPageRequestBase
{
  public required int Count { get; set; }
  public bool? IncludeOverallEntryCount { get; set; }
  public required int Offset { get; set; }
  public Optional<string> ProductIdentifierSearchPattern { get; set; }
  public Optional<string> ProductSearchPattern { get; set; }
  public Optional<int> StockOrganizationalUnitId { get; set; }
  public Optional<int> SupplierId { get; set; }
}
