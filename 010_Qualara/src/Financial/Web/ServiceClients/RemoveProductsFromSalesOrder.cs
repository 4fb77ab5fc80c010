// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// A sales order action carrying only a cause reference.
/// </summary>
public class RemoveProductsFromSalesOrder : ISalesOrderAction
{
    public string CauseReference { get; set; }
}
