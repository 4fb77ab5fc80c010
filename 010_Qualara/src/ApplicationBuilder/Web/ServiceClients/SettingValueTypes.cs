namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// String system names of setting value types. Several field names differ from their values, such
/// as MoneyRoundingMode holding "RoundingRule" and UseAwsSystemName holding "UseAWS", so code
/// comparing stored names sees the string value, not the field name.
/// </summary>
public static class SettingValueTypes
{
    public const string CustomWebClientHeaderColor = "CustomWebClientHeaderColor";
    public const string MoneyRoundingMode = "RoundingRule";
    public const string OrganizationNameSystemName = "OrganizationName";
    public const string PurchasedSubscription = "PurchasedSubscription";
    public const string SelectAsRadioButtonsOnTouchSystemName = "SelectAsRadioButtons";
    public const string SelectAsRadioButtonsOnWebSystemName = "SelectAsRadioButtonsOnWeb";
    public const string ShowPendingNotificationsAtStartup = "ShowPendingNotificationsAtStartup";
    public const string TimeZone = "TimeZone";
    public const string TouchKeyboardSystemName = "TouchKeyboard";
    public const string UseAwsSystemName = "UseAWS";
    public const string WebClientTheme = "WebClientTheme";
}
