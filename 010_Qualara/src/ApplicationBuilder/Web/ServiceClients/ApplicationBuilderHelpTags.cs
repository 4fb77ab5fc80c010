/*
 * Lists eight help-tag strings, each value identical to its identifier. As const fields they are
 * compiled into callers, so a changed value needs those callers rebuilt.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public static class ApplicationBuilderHelpTags
    {
        public const string ScreenEventLogEntryList = "ScreenEventLogEntryList";
        /// <summary>
        /// These seven SettingsCategory tags share the prefix SettingsCategoryApplicationBuilder
        /// and differ only in the trailing category word; ScreenEventLogEntryList stands apart.
        /// </summary>
        public const string SettingsCategoryApplicationBuilderActorPreferences = "SettingsCategoryApplicationBuilderActorPreferences";
        public const string SettingsCategoryApplicationBuilderAddressPreferences = "SettingsCategoryApplicationBuilderAddressPreferences";
        public const string SettingsCategoryApplicationBuilderGeneral = "SettingsCategoryApplicationBuilderGeneral";
        public const string SettingsCategoryApplicationBuilderJiraIntegration = "SettingsCategoryApplicationBuilderJiraIntegration";
        public const string SettingsCategoryApplicationBuilderMisaviaMobile = "SettingsCategoryApplicationBuilderMisaviaMobile";
        public const string SettingsCategoryApplicationBuilderUISettings = "SettingsCategoryApplicationBuilderUISettings";
        public const string SettingsCategoryApplicationBuilderUserPreferences = "SettingsCategoryApplicationBuilderUserPreferences";
    }
}
