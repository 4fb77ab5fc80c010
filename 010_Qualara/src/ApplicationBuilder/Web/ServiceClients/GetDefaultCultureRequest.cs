/*
 * Parameterless request for the default culture; the type alone carries the meaning.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetDefaultCultureRequest : IRequest
    {
    }
}
