/*
 * Identifies a setting value type only by its category and type system names, without ids.
 */
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class SettingValueTypeModel
{
    public string SettingCategorySystemName
    {
        get;
        set;
    }
    public string SettingValueTypeSystemName
    {
        get;
        set;
    }
}
