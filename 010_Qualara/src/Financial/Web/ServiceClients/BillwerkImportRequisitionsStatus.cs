/*
 * Three counters of import requisitions: failed, pending and processed.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BillwerkImportRequisitionsStatus
{
    public int Failed { get; set; }
    public int Pending { get; set; }
    public int Processed { get; set; }
}
