namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Import start outcome with a ResultCode, the number of enqueued items, and a nullable Guid
/// session key.
/// </summary>
public class StartBillwerkCustomersImportResult
{
    public int EnqueuedCount { get; set; }
    public StartBillwerkCustomersImportResultCode ResultCode { get; set; }
    public Guid? SessionKey { get; set; }
}
