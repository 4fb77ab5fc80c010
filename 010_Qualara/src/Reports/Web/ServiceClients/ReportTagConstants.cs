/*
 * Holds the system name string of the print button report tag.
 */
#nullable enable
namespace Qualara.Reports.Web.ServiceClients
{
    public static class ReportTagConstants
    {
        public const string PrintButtonReportTagSystemName = "PrintButtonReportTag";
    }
}
