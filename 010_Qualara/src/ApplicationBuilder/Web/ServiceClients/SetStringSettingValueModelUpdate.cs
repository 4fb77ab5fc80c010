using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Model update that sets the string value of a <see cref="SettingValueEntity"/>.
///</summary>
public class SetStringSettingValueModelUpdate : IModelUpdateContract<SettingValueEntity>
{
    /// <summary>
    /// Required, so every update carries an explicit string; whether an empty string clears the
    /// value is left to the handler.
    /// </summary>
    public required string Value
    {
        get;
        set;
    }
}
