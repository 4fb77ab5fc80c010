/*
 * Carries the id of an end-of-year requisition.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformEndOfYearResult
    {
        public int RequisitionId { get; set; }
    }
}
