/*
 * Sets an int setting value as a required nullable int, so null must be assigned explicitly.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class SetIntSettingValueModelUpdate : IModelUpdateContract<SettingValueEntity>
    {
        public required int? Value { get; set; }
    }
}
