/*
 * Request with a required list of AppendixNumbers and a required OrganizationalUnitId, both of
 * which every initializer must set.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockAppendixDescriptorsByAppendixNumbersRequest : IRequest
{
  public required IList<int> AppendixNumbers { get; set; }
  public required int OrganizationalUnitId { get; set; }
}
