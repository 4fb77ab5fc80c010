/*
 * Removes one setting value type, named by both its category system name and its own system name.
 * The command returns Unit, so only completion comes back.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class RemoveSettingValueTypeCommand : ICommandWithResult<Unit>
    {
        public required string SettingCategorySystemName { get; set; }
        public required string SettingValueTypeSystemName { get; set; }
    }
}
