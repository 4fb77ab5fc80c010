using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// Year, Month and Day are separate integers and are not checked here as a valid date.
    /// </summary>
    public class UpdateRevenueBudgetEntryCommand : ICommandWithResult<Unit>
    {
        public required decimal Amount { get; set; }

        public required int Day { get; set; }

        public required int Month { get; set; }

        /// <summary>
        /// Related to the stock organizational unit instead than just an organizational unit,
        /// since the similar and existing budgeting functionality is for stock budgeting,
        /// and revenue is not stock at any level.
        /// This way, we hopefully can combine or migrate to something that is generally an organizational unit budget.
        /// </summary>
        public required int StockOrganizationalUnitId { get; set; }

        public required int Year { get; set; }
    }
}
