/*
 * Looks up a setting level by its display name under the required parent level id.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingLevelByNameRequest : IRequest
    {
        public required string DisplayName { get; set; }

        public required int ParentId { get; set; }
    }
}
