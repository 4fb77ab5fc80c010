/*
 * Setting value without a level: it has the same value slots as SettingValue except the image id,
 * adds an int ColorValue beside the Brush, and names the setting by category and system name.
 */
using Qualara.Core.Contract.Api.Color;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class SettingValueOnly
{
    public Nullable<bool> BoolValue
    {
        get;
        set;
    }
    public Brush BrushValue
    {
        get;
        set;
    }
    public string CategorySystemName
    {
        get;
        set;
    }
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
    public Nullable<int> IntValue
    {
        get;
        set;
    }
    public string StringValue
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
