// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Carries an outcome code and a list of dispatch rebook results. The constructor starts that list
/// empty, so a new instance never has a null list.
/// </summary>
public class RebookInvoiceResult
{
    public RebookInvoiceAccountingResultCode Code { get; set; }

    public System.Collections.Generic.IList<RebookDispatchResult> RebookDispatchResults { get; set; }

    public RebookInvoiceResult()
    {
        this.RebookDispatchResults = new System.Collections.Generic.List<RebookDispatchResult>();
    }
}
