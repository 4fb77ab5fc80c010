using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Model update that sets the localized display name of a <see cref=" SettingValueType"/>.
///</summary>
public class SettingValueTypeDisplayNameModelUpdate : IModelUpdateContract<SettingValueType>
{
    /// <summary>
    /// Names the culture whose localized display name is replaced.
    /// </summary>
    public required string CultureName
    {
        get;
        set;
    }
    public required string DisplayName
    {
        get;
        set;
    }
}
