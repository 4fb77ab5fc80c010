/*
 * Request carrying a required Id and an Optional-wrapped InShadow flag that may be omitted.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductTemplateRequest : IRequest
{
  public required int Id { get; set; }
  public Optional<bool> InShadow { get; set; }
}
