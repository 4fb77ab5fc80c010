/*
 * Looks up one setting category by its required system name.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingCategoryBySystemNameRequest : IRequest
    {
        public required string SystemName { get; set; }
    }
}
