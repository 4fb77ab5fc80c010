/*
 * Command that stores an offline sale for a cash register and payment option and returns an
 * OfflineStoreSaleResult.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OfflineStoreSaleCommand
    : ICommandWithResult<OfflineStoreSaleResult>
{
    public required int CashRegisterId { get; set; }

    public required int PaymentOptionId { get; set; }

    public required OfflineSale Sale { get; set; }
}
