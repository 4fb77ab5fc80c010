/*
 * Localized resource for SettingCategory; SettingCategory.DisplayName reads this DisplayName from
 * the resource that GetLocalizedOrDefault returns.
 */
using System.Diagnostics;

using Qualara.Core.Contract.Api.Localization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("SettingCategoryResource Id={Id}")]
public class SettingCategoryResource
    : ResourceBase<SettingCategoryResource>
{
    public string DisplayName
    {
        get;
        set;
    }
}
