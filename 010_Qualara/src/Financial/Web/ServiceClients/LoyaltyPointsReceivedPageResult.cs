/*
 * One page of received-points records, with a nullable overall count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class LoyaltyPointsReceivedPageResult : IPageResult<LoyaltyPointsReceivedRecord>
{
    public IList<LoyaltyPointsReceivedRecord> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    /// <summary>
    /// Entries starts empty, so an empty page needs no extra setup.
    /// </summary>
    public LoyaltyPointsReceivedPageResult()
    {
        Entries = [];
    }
}
