/*
 * Stored setting value: nullable slots for bool, color, decimal, int and string, plus the
 * SettingLevelEntity it is defined on and its SettingValueType.
 */
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("SettingValueEntity: Id={Id} Type=({Type.Id} {Type.SystemName})")]
public class SettingValueEntity
{
    public Nullable<bool> BoolValue
    {
        get;
        set;
    }
    /// <summary>
    /// Color is kept here as an int, whereas SettingValue carries a Brush.
    /// </summary>
    public Nullable<int> ColorValue
    {
        get;
        set;
    }
    public Nullable<decimal> DecimalValue
    {
        get;
        set;
    }
    public int Id
    {
        get;
        set;
    }
    public Nullable<int> IntValue
    {
        get;
        set;
    }
    public SettingLevelEntity Level
    {
        get;
        set;
    }
    public string? StringValue
    {
        get;
        set;
    }
    public SettingValueType Type
    {
        get;
        set;
    }
}
