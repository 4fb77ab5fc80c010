using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Pairs a ShipmentLabelSortProperty with a SortDirection to order label listings.
/// </summary>
public class ShipmentLabelSortInfo
{
    public SortDirection SortDirection { get; set; }
    public ShipmentLabelSortProperty SortProperty { get; set; }
}
