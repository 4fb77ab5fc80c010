/*
 * Setting value as exchanged with clients: one nullable slot for each value kind (bool, brush,
 * decimal, image id, int, string), plus the setting's category and system names and the
 * SettingLevel it belongs to.
 */
using Qualara.Core.Contract.Api.Color;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class SettingValue
{
    public Nullable<bool> BoolValue
    {
        get;
        set;
    }
    public Brush? BrushValue
    {
        get;
        set;
    }
    public string? CategorySystemName
    {
        get;
        set;
    }
    public Nullable<decimal> DecimalValue
    {
        get;
        set;
    }
    public Nullable<int> ImageIdValue
    {
        get;
        set;
    }
    public Nullable<int> IntValue
    {
        get;
        set;
    }
    public SettingLevel Level
    {
        get;
        set;
    }
    public string? StringValue
    {
        get;
        set;
    }
    public string? SystemName
    {
        get;
        set;
    }
}
