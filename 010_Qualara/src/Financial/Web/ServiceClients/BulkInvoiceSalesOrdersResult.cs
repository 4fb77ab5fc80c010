/*
 * Outcome of a bulk invoicing request: a kind, groups of sales orders whose metadata differs, and
 * the ids of queued requisitions. The constructor starts both lists empty.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BulkInvoiceSalesOrdersResult
{
    public BulkInvoiceSalesOrdersResult()
    {
        DifferentMetadataErrors = new List<SalesOrdersWithDifferentMetadata>();
        QueuedRequisitionIds = new List<int>();
    }

    public IList<SalesOrdersWithDifferentMetadata> DifferentMetadataErrors { get; set; }

    public BulkInvoiceResultKind Kind { get; set; }

    public IList<int> QueuedRequisitionIds { get; set; }
}
