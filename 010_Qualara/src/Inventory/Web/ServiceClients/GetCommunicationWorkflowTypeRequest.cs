/*
 * Request for one communication workflow type identified by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetCommunicationWorkflowTypeRequest : IRequest
{
    public required int Id { get; set; }
}
