using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Pairs a ShipmentSortProperty with a SortDirection to order shipment listings.
/// </summary>
public class ShipmentSortInfo
{
    public SortDirection SortDirection { get; set; }
    public ShipmentSortProperty SortProperty { get; set; }
}
