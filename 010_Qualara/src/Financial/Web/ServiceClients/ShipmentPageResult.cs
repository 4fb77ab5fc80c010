using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One page of Shipment entries. Entries starts as an empty list, and OverallEntryCount is nullable
/// and may stay unset.
/// </summary>
public class ShipmentPageResult : IPageResult<Shipment>
{
    public ShipmentPageResult()
    {
        Entries = new List<Shipment>();
    }

    public IList<Shipment> Entries { get; set; }

    public int? OverallEntryCount { get; set; }
}
