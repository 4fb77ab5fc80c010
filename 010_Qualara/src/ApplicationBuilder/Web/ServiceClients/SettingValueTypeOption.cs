/*
 * One selectable option of a SettingValueType, pairing a display name and an id with an integer
 * value.
 */
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("SettingValueTypeOption: Id={Id} DisplayName={DisplayName} IntValue={IntValue}")]
public class SettingValueTypeOption
{
    public string DisplayName
    {
        get;
        set;
    }
    public int Id
    {
        get;
        set;
    }
    public int IntValue
    {
        get;
        set;
    }
}
