/*
 * Asks for SMTP properties, optionally scoped to one organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetSmtpPropertiesRequest : IRequest
{
    public Optional<int> OrganizationalUnitId { get; set; }
}
