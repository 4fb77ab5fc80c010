/*
 * Model update on a SettingValueEntity that sets a bool value; it is required, so even false must
 * be given.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class SetBoolSettingValueModelUpdate : IModelUpdateContract<SettingValueEntity>
    {
        public required bool Value { get; set; }
    }
}
