/*
 * Groups the Optional criteria for the product availability page: ranges over cost price, count
 * and two dates, plus read-only id lists for organizational units and product locations. It is a
 * plain class rather than an IRequest and serves as the page request's Filter.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAvailabilityPageRequestFilter
    {
        public Optional<Range<decimal?>> CostPrice { get; set; }

        public Optional<Range<decimal?>> Count { get; set; }

        public Optional<IReadOnlyList<int>> OrganizationalUnitIds { get; set; }

        public Optional<Range<System.DateTimeOffset?>> OriginalStockDate { get; set; }

        public Optional<IReadOnlyList<int>> ProductLocationIds { get; set; }

        public Optional<Range<System.DateTimeOffset?>> StockDate { get; set; }
    }
}
