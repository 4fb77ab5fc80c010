/*
 * Model update on a SettingValueEntity that sets a color value, fully qualified to the contract's
 * Color type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class SetBrushSettingValueModelUpdate : IModelUpdateContract<SettingValueEntity>
    {
        public required Core.Contract.Api.Color.Color Value { get; set; }
    }
}
