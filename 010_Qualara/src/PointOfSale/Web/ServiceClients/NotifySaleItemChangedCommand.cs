/*
 * Command reporting a changed sale item with its barcode, the sale id and the sale total;
 * AgentProfileId must be set, but it may be null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class NotifySaleItemChangedCommand : ICommand
{
    public required int? AgentProfileId { get; set; }

    public required string Barcode { get; set; }

    public required int SaleId { get; set; }

    public required SaleItemInfo SaleItemInfo { get; set; }

    public required decimal SaleTotalAmount { get; set; }
}
