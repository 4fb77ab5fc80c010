/*
 * Request whose only member is a required list of OrganizationalUnitToEntityKey entries, which
 * every initializer must supply.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantInfosByOrganizationalUnitsRequest : IRequest
{
  public required IList<OrganizationalUnitToEntityKey> Keys { get; set; }
}
