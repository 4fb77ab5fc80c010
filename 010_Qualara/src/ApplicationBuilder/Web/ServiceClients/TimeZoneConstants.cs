/*
 * Holds a Windows time zone id string, the form TimeZoneInfo.FindSystemTimeZoneById accepts on
 * Windows.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public static class TimeZoneConstants
{
    public const string RomanceStandardTimeWindowsTimezoneId = "Romance Standard Time";
}
