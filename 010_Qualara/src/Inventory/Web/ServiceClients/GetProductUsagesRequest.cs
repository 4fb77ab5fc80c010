/*
 * Request with a required list of ProductIds and an Optional-wrapped list of ProductUsageKind
 * values in CheckUsageKinds.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductUsagesRequest : IRequest
{
  public Optional<IList<ProductUsageKind>> CheckUsageKinds { get; set; }
  public required IList<int> ProductIds { get; set; }
}
