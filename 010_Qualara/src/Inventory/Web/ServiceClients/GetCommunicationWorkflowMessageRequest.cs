/*
 * Request for one workflow message identified by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetCommunicationWorkflowMessageRequest : IRequest
{
    public required int Id { get; set; }
}
