/*
 * Localizable setting category identified by Id and SystemName and linked to a parent category,
 * with its display name resolved through SettingCategoryResource.
 */
using System.Diagnostics;

using Qualara.Core.Contract.Api.Localization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("SettingCategory Id={Id} SystemName={SystemName}")]
public class SettingCategory
    : LocalizableBase<SettingCategoryResource>
{
    ///<summary>
    /// Gets the localized display name of this instance.
    ///</summary>
    public string DisplayName
    {
        get
        {
            // Because of the null-conditional access, this is null when GetLocalizedOrDefault
            // returns no resource.
            return GetLocalizedOrDefault()?.DisplayName;
        }
    }

    public string HelpTagSystemName
    {
        get;
        set;
    }
    public int Id
    {
        get;
        set;
    }

    public SettingCategory Parent
    {
        get;
        set;
    }
    public string SystemName
    {
        get;
        set;
    }
}
