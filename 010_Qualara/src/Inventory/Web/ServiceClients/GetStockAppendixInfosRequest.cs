/*
 * Request with a required Ids list and an Optional-wrapped OrganizationalUnitId that need not be
 * set.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockAppendixInfosRequest : IRequest
{
  public required IList<int> Ids { get; set; }
  public Optional<int> OrganizationalUnitId { get; set; }
}
