/*
 * Request carrying one required SearchTagId, which every object initializer must set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSearchTagUsageRequest : IRequest
{
  public required int SearchTagId { get; set; }
}
