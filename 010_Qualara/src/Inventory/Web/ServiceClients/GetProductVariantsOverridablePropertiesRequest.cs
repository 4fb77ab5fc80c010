/*
 * Request with a required concrete List of ProductVariantIds, plus Optional-wrapped InShadow and
 * OrganizationalUnitId members that may be omitted.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantsOverridablePropertiesRequest : IRequest
{
  public Optional<bool> InShadow { get; set; }
  public Optional<int> OrganizationalUnitId { get; set; }

  public required List<int> ProductVariantIds { get; set; }
}
