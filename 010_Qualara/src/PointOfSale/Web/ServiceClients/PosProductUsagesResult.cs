/*
 * Lists where a POS product is used, as usages keyed by PosProductUsageKind; the list starts
 * empty.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PosProductUsagesResult
{
    public IList<EntityUsage<PosProductUsageKind>> Usages { get; set; }

    public PosProductUsagesResult()
    {
        Usages = new List<EntityUsage<PosProductUsageKind>>();
    }
}
