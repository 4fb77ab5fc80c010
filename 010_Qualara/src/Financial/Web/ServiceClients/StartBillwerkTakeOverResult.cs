namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Take-over start outcome with a ResultCode, an enqueued count, and a nullable Guid session key.
/// </summary>
public class StartBillwerkTakeOverResult
{
    public int EnqueuedCount { get; set; }
    public StartBillwerkTakeOverResultCode ResultCode { get; set; }
    public Guid? SessionKey { get; set; }
}
