/*
 * One priority name whose literal prefixes "Low" with "FinancialTaskPriority_".
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialTaskPrioritySystemNames
    {
        public const string Low = "FinancialTaskPriority_Low";
    }
}
