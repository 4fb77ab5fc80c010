/*
 * One report tag, "Financial.Tasks", with the dotted "Financial." prefix.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialTasksReportTags
    {
        public const string TasksTagSystemName = "Financial.Tasks";
    }
}
