/*
 * Request contract that names one Worldline integration by required id, to read its secrets.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetWorldlineIntegrationSecretsRequest : IRequest
{
    public required int IntegrationId { get; set; }
}
