/*
 * Request contract with no parameters, used to ask for all Worldline integrations.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetWorldlineIntegrationsRequest : IRequest;
