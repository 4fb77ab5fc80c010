/*
 * Request for one setting level type by its required system name.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingLevelTypeRequest : IRequest
    {
        public required string SystemName { get; set; }
    }
}
