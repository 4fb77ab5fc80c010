// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Reports the outcome code of a collection rejection.
/// </summary>
public class RejectSalesOrderCollectionResult
{
    public RejectSalesOrderCollectionResultCode Code { get; set; }
}
