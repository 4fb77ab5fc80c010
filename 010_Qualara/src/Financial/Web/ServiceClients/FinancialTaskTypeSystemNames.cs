/*
 * One task-type name whose literal prefixes "Task" with "FinancialTaskType_".
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialTaskTypeSystemNames
    {
        public const string Task = "FinancialTaskType_Task";
    }
}
