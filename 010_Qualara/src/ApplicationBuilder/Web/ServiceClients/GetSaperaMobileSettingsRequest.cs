/*
 * Parameterless request; the type name alone selects the settings it asks for.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSaperaMobileSettingsRequest : IRequest
    {
    }
}
