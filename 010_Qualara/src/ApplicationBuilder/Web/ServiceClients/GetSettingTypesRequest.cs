/*
 * Asks for the setting types in the category named by the required CategorySystemName.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingTypesRequest : IRequest
    {
        public required string CategorySystemName { get; set; }
    }
}
