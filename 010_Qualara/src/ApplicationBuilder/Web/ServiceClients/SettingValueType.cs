/*
 * Localizable definition of one setting: its category, value kind, selectable options and two
 * restriction flags, with the display name resolved through SettingValueTypeResource in the same
 * way as in SettingCategory.
 */
using System.Diagnostics;

using Qualara.Core.Contract.Api.Localization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Represents a setting value type.
///</summary>
[DebuggerDisplay("SettingValueType: Id={Id} SystemName={SystemName}")]
public class SettingValueType
    : LocalizableBase<SettingValueTypeResource>
{
    public bool CanBeChangedByAdminOnly
    {
        get;
        set;
    }
    public SettingCategory Category
    {
        get;
        set;
    }
    public string DisplayName
    {
        get
        {
            // Yields null when GetLocalizedOrDefault finds no resource.
            return GetLocalizedOrDefault()?.DisplayName;
        }
    }
    ///<summary>
    /// Gets the globally id.
    ///</summary>
    public int Id
    {
        get;
        set;
    }
    public bool IsOverrideRestricted
    {
        get;
        set;
    }
    public List<SettingValueTypeOption> Options
    {
        get;
        set;
    }
    public string SystemName
    {
        get;
        set;
    }
    public SettingValueKind ValueKind
    {
        get;
        set;
    }

    public SettingValueType()
    {
        // Starts empty so that a type without options still exposes a non-null list.
        Options = new List<SettingValueTypeOption>();
    }
}
