/*
 * Request whose Ids list, InShadow flag and ProductId are all Optional-wrapped, so an empty object
 * initializer compiles.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantsRequest : IRequest
{
  public Optional<IList<int>> Ids { get; set; }
  public Optional<bool> InShadow { get; set; }
  public Optional<int> ProductId { get; set; }
}
