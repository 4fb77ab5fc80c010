/*
 * Request with no fields; the IRequest type alone identifies the time zone query.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetTimeZoneInfosRequest : IRequest
    {
    }
}
