/*
 * Removes the setting value overrides of one setting value type, chosen by the required
 * SettingValueTypeId.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class RemoveSettingValueOverridesCommand : ICommand
    {
        public required int SettingValueTypeId { get; set; }
    }
}
