using Qualara.Core.Contract.Api.Push;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Payload for a push message indicating that a settings level has been removed.
///</summary>
public class SettingLevelRemovedMessagePayload
    : IPushMessagePayload
{
    /// <summary>
    /// Carries the removed level so clients can drop it, together with any values shown for it.
    /// </summary>
    public SettingLevel SettingLevel
    {
        get;
        set;
    }
}
