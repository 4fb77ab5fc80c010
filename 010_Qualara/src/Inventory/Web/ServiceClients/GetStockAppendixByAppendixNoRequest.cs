/*
 * Request carrying a required AppendixNo and an Optional-wrapped BelongsToOrganizationalUnitId
 * that may be omitted.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockAppendixByAppendixNoRequest : IRequest
{
  public required int AppendixNo { get; set; }
  public Optional<int> BelongsToOrganizationalUnitId { get; set; }
}
