/*
 * Page entry that wraps a single settlement for paged result lists.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettlementPageEntry
    {
        public Settlement Settlement { get; set; } = null!;
    }
}
