// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that the listed items of one purchase invoice be removed from stock. Both the item Ids
/// and the invoice Id are required.
/// </summary>
public class RemovePurchaseInvoiceItemsFromStockCommand : ICommand
{
    public required IReadOnlyList<int> ItemIds { get; set; }

    public required int PurchaseInvoiceId { get; set; }
}
