using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Model update that sets the localized display name of a <see cref=" SettingCategory"/>.
///</summary>
public class SettingCategoryDisplayNameModelUpdate : IModelUpdateContract<SettingCategory>
{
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
