/*
 * Command that marks the sale with the given id as delivered.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class MarkSaleDeliveredCommand : ICommand
{
    public required int SaleId { get; set; }
}
