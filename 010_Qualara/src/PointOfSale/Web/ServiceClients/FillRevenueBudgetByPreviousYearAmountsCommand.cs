/*
 * Command keyed by a required stock organizational unit and year, with month and revenue increment
 * percentage not marked required, so callers may leave them out; its declared result is Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class FillRevenueBudgetByPreviousYearAmountsCommand : IRequest, ICommandWithResult<Unit>
    {
        public required int StockOrganizationalUnitId { get; set; }

        public required int Year { get; set; }

        public Optional<int> Month { get; set; }

        public Optional<decimal> RevenueIncrementInPercent { get; set; }
    }
}
