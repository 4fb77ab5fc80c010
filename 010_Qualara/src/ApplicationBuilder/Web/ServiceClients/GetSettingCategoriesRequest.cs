/*
 * Empty request for setting categories; it carries no fields.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingCategoriesRequest : IRequest
    {
    }
}
