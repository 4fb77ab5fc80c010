using Qualara.Core.Contract.Api.Push;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Payload for a push message indicating that a setting value has changed.
///</summary>
public class SettingValueChangedMessagePayload
    : IPushMessagePayload
{
    /// <summary>
    /// Unlike SettingValueChanged, this carries no tenant or envelope data, only enough for a
    /// client to reload the one value.
    /// </summary>
    public LevelId LevelId
    {
        get;
        set;
    }
    public string SettingCategorySystemName
    {
        get;
        set;
    }
    public string SettingSystemName
    {
        get;
        set;
    }
}
