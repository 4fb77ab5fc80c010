using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Partial change to a sales order item state, covering its name and the flags that affect
/// invoicing.
/// </summary>
public class ChangeSalesOrderItemStateModelUpdate : IModelUpdateContract<SalesOrderItemState>
{
    public Optional<string> DisplayName { get; set; }
    public Optional<bool> IsBlocker { get; set; }
    public Optional<bool> IsPartlyInvoicingPossible { get; set; }
    public Optional<bool> ShouldBlockInvoicing { get; set; }
}
