/*
 * Command that marks the listed in-progress payments of one sale as cancelled.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class MarkSaleInProgressPaymentsAsCancelledCommand : ICommand
{
    public required IList<int> PaymentIds { get; set; }

    public required int SaleId { get; set; }
}
