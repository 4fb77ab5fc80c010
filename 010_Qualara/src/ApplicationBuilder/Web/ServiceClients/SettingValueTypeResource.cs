/*
 * Localized resource for SettingValueType; SettingValueType.DisplayName reads this DisplayName
 * from the resource that GetLocalizedOrDefault returns.
 */
using System.Diagnostics;

using Qualara.Core.Contract.Api.Localization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("SettingValueTypeResource Id={Id}")]
public class SettingValueTypeResource
    : ResourceBase<SettingValueTypeResource>
{
    public string DisplayName
    {
        get;
        set;
    }
}
