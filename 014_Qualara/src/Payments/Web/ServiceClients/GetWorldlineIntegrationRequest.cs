/*
 * Request contract that selects one Worldline integration by its required integer id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetWorldlineIntegrationRequest : IRequest
{
    public required int WorldlineIntegrationId { get; set; }
}
