// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Reports the outcome code, dispatch Id and identifier for one rebooked dispatch.
/// </summary>
public class RebookDispatchResult
{
    public RebookDispatchStockConsumptionResultCode Code { get; set; }

    public int DispatchId { get; set; }

    public string Identifier { get; set; }
}
