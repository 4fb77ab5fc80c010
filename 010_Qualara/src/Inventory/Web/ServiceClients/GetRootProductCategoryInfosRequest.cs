/*
 * Request with Optional-wrapped Ids and IdsToExclude lists; neither is required, so an empty
 * initializer is valid.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetRootProductCategoryInfosRequest : IRequest
{
  public Optional<IList<int>> Ids { get; set; }
  public Optional<IList<int>> IdsToExclude { get; set; }
}
