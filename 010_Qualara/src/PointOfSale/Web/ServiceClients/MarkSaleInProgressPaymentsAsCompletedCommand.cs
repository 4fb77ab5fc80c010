/*
 * Command that marks the listed in-progress payments of one sale as completed.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class MarkSaleInProgressPaymentsAsCompletedCommand : ICommand
{
    public required IList<int> PaymentIds { get; set; }

    public required int SaleId { get; set; }
}
