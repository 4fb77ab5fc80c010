/*
 * Parameterless request; the type itself is the whole message.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetAllFeaturesRequest : IRequest
    {
    }
}
