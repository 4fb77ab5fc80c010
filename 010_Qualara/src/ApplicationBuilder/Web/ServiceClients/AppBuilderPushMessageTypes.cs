/*
 * Holds three push-message type names as string constants, each spelled exactly like its
 * identifier.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// Const strings are compiled into callers, so renaming a value needs them rebuilt.
    /// </summary>
    public static class AppBuilderPushMessageTypes
    {
        public const string SettingLevelCreated = "SettingLevelCreated";
        public const string SettingLevelRemoved = "SettingLevelRemoved";
        public const string SettingValueChanged = "SettingValueChanged";
    }
}
