/*
 * Asks for the server time zone; the only input is an Optional-wrapped organizational unit id.
 */
#nullable enable
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetServerTimeZoneRequest : IRequest
    {
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
