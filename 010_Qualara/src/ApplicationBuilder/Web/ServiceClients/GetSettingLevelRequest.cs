/*
 * Request for one setting level by Id; the level type's system name is also required.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingLevelRequest : IRequest
    {
        public required int Id { get; set; }

        public required string TypeSystemName { get; set; }
    }
}
