/*
 * Looks up a setting value type by system name within the setting category given by the required
 * SettingCategoryId.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingValueTypeBySystemNameRequest : IRequest
    {
        public required int SettingCategoryId { get; set; }

        public required string SystemName { get; set; }
    }
}
