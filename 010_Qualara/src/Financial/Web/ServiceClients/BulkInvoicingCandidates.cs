/*
 * Wraps a list of bulk invoicing candidates, which the constructor starts as empty.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BulkInvoicingCandidates
{
    public BulkInvoicingCandidates()
    {
        Candidates = new List<SalesOrdersBulkInvoicingCandidate>();
    }

    public IList<SalesOrdersBulkInvoicingCandidate> Candidates { get; set; }
}
