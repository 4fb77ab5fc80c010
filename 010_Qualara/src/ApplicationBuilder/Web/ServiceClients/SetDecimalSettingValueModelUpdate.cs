/*
 * Sets a decimal setting value; the required member is nullable, so null is a valid explicit
 * value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class SetDecimalSettingValueModelUpdate : IModelUpdateContract<SettingValueEntity>
    {
        public required decimal? Value { get; set; }
    }
}
