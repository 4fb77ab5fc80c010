// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that one purchase delivery be registered in stock.
/// </summary>
public class RegisterPurchaseDeliveryInStockCommand : ICommand
{
    public required int PurchaseDeliveryId { get; set; }
}
