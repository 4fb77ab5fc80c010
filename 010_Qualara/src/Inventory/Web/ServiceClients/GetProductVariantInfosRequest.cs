/*
 * Request with three Optional-wrapped members: an id list, OrganizationUnitId and ProductId. None
 * is required, so any combination may be set.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantInfosRequest : IRequest
{
  public Optional<IList<int>> Ids { get; set; }
  public Optional<int> OrganizationUnitId { get; set; }
  public Optional<int> ProductId { get; set; }
}
