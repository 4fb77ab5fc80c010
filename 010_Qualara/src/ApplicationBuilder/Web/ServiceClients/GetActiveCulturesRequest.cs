/*
 * Parameterless request; it carries no data, so the request type alone selects the query.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetActiveCulturesRequest : IRequest
    {
    }
}
