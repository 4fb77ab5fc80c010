/*
 * Request carrying one required Id, set through an object initializer.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSearchTagTypeRequest : IRequest
{
  public required int Id { get; set; }
}
