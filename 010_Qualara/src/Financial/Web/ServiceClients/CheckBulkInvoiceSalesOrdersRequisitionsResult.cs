/*
 * Result whose single flag, AnyPendingRequisition, is false until it is set.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckBulkInvoiceSalesOrdersRequisitionsResult
    {
        public bool AnyPendingRequisition { get; set; }
    }
}
