/*
 * Request keyed by a required SupplierActorId and a required list of string SupplierIdentifiers,
 * plus a non-required OrganizationalUnitId wrapped in Optional.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductSuppliersByIdentifiersRequest : IRequest
{
  public Optional<int> OrganizationalUnitId { get; set; }
  public required int SupplierActorId { get; set; }
  public required IList<string> SupplierIdentifiers { get; set; }
}
