namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// String system names for setting categories. SaperaMobile has two entries, a display name and a
/// different system name, so a lookup by system name must use SaperaMobileSystemName and not
/// SaperaMobileDisplayName.
/// </summary>
public static class SettingCategories
{
    public const string ActorPreferencesSystemName = "ActorPreferences";
    public const string AddressPreferencesSystemName = "AddressPreferences";
    public const string EmailPreferencesSystemName = "EmailPreferences";
    public const string GeneralSettingsSystemName = "General";
    public const string JiraIntegrationSettingsSystemName = "JiraIntegrationSettings";
    public const string SaperaMobileDisplayName = "SaperaMobile";
    public const string SaperaMobileSystemName = "SaperaMobileSettings";
    public const string StartupPagesSettingsSystemName = "StartupPagesPreferences";
    public const string UISettingsSystemName = "UISettings";
    public const string UserPreferencesSystemName = "UserPreferences";
}
