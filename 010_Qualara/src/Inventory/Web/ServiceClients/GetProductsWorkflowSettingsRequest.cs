/*
 * Request carrying a required read-only list of Ids that every initializer must supply.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductsWorkflowSettingsRequest : IRequest
{
  public required IReadOnlyList<int> Ids { get; set; }
}
