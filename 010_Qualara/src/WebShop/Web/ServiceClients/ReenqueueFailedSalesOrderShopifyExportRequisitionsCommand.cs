using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents a command to reenqueue failed sales order Shopify export requisitions.
/// </summary>
public class ReenqueueFailedSalesOrderShopifyExportRequisitionsCommand : ICommand
{
    /// <summary>
    ///     Gets and sets the list of requisition IDs to reenqueue.
    /// </summary>
    public required IList<int> RequisitionIds { get; set; }
}
