/*
 * Request for one customer message identified by a required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetCommunicationWorkflowCustomerMessageRequest : IRequest
{
    public required int CustomerMessageId { get; set; }
}
