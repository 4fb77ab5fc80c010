/*
 * One page of ShipmentLabel entries. OverallEntryCount is nullable and may be left unset.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class ShipmentLabelPageResult : IPageResult<ShipmentLabel>
{
    /// <summary>
    /// Starts Entries as an empty list, so a fresh result can be enumerated without a null check
    /// unless a caller later replaces it.
    /// </summary>
    public ShipmentLabelPageResult()
    {
        Entries = new List<ShipmentLabel>();
    }

    public IList<ShipmentLabel> Entries { get; set; }

    public int? OverallEntryCount { get; set; }
}
