/*
 * Resets one setting value, found by category system name, setting system name and the LevelId of
 * its level. All three members are required, and the result type is Unit.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class ResetSettingValueCommand : ICommandWithResult<Unit>
    {
        public required string CategorySystemName { get; set; }
        public required LevelId LevelId { get; set; }
        public required string SettingSystemName { get; set; }
    }
}
