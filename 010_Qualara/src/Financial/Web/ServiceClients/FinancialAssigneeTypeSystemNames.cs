/*
 * Assignee type system name with the FinancialAssigneeType_ prefix.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialAssigneeTypeSystemNames
    {
        public const string Assignee = "FinancialAssigneeType_Assignee";
    }
}
