/*
 * Reports a result kind; BulkGuid and RequisitionsCount are both nullable.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BookAndSendInvoicesResult
{
    public Guid? BulkGuid { get; set; }
    public BookAndSendInvoicesResultKind Kind { get; set; }
    public int? RequisitionsCount { get; set; }
}
