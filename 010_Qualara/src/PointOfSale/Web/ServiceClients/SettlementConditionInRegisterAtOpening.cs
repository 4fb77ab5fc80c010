/*
 * The register's state at opening: the cash amount present, and a count of draft entries that are
 * not booked.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SettlementConditionInRegisterAtOpening {
        public decimal AmountInRegisterAtOpening { get; set; }
        public int NotBookedDraftEntriesCount { get; set; }
    }
}
