/*
 * Holds the permission category name used for report tags.
 */
#nullable enable

namespace Qualara.Reports.Web.ServiceClients
{
    public static class ReportsPermissionCategoryNames
    {
        public const string ReportTag = "ReportTag";
    }
}
