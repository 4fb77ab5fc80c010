/*
 * Command that marks the sale with the given id as in delivery.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class MarkSaleInDeliveryCommand : ICommand
{
    public required int SaleId { get; set; }
}
