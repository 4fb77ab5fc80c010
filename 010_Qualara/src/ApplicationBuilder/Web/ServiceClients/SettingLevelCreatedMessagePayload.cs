using Qualara.Core.Contract.Api.Push;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Payload for a push message indicating that a new settings level has been created.
///</summary>
public class SettingLevelCreatedMessagePayload
    : IPushMessagePayload
{
    /// <summary>
    /// The level that was just created, sent to push clients so they can update their level tree.
    /// </summary>
    public SettingLevel SettingLevel
    {
        get;
        set;
    }
}
