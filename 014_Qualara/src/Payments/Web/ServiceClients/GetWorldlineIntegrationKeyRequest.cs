/*
 * Request contract that names one Worldline integration by required id, to read its key.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetWorldlineIntegrationKeyRequest : IRequest
{
    public required int IntegrationId { get; set; }
}
