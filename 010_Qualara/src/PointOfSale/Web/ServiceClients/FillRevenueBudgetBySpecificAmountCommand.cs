/*
 * Command carrying a required amount for one stock organizational unit and year; whether Sundays
 * are included and which month applies are not required and may be omitted. Its declared result is
 * Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class FillRevenueBudgetBySpecificAmountCommand : IRequest, ICommandWithResult<Unit>
    {
        public required decimal Amount { get; set; }

        public Optional<bool> IncludeSundays { get; set; }

        public Optional<int> Month { get; set; }

        public required int StockOrganizationalUnitId { get; set; }

        public required int Year { get; set; }
    }
}
