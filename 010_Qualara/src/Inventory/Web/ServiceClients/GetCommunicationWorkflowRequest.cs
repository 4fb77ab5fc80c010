/*
 * Request for one communication workflow identified by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetCommunicationWorkflowRequest : IRequest
{
    public required int Id { get; set; }
}
