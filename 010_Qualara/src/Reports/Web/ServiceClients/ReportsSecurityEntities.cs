/*
 * Names and the id 1 of the report tags security root, plus the system name for individual tag
 * entities.
 */
#nullable enable

namespace Qualara.Reports.Web.ServiceClients
{
    public static class ReportsSecurityEntities
    {
        public const string TagsRootDisplayName = "Reports Tags";
        public const int TagsRootId = 1;
        public const string TagsRootSystemName = "Reports.TagsRoot";

        public const string TagSystemName = "Reports.ReportTag";
    }
}
