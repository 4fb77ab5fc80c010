/*
 * A category name and two setting keys; the two keys' literals equal their member names, and the
 * category's does not.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialTasksSettingsConstants
    {
        public const string CategorySystemName = "FinancialTasksSettings";
        public const string IsMyDayEnabled = "IsMyDayEnabled";
        public const string RemindToRequestMyDayApprovalAtStartup = "RemindToRequestMyDayApprovalAtStartup";
    }
}
