/*
 * Counts of sales orders that are ok, promised soon or past deadline.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrdersReadinessStatistics
    {
        public int DeadlineMissedCount { get; set; }

        public int OkCount { get; set; }

        public int PromisedSoonCount { get; set; }
    }
}
