/*
 * The sort direction and property for settlement flow links. Unlike SaleSortInfo, neither member
 * is required.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SettlementAccountingFlowRelationSortInfo {
        public Core.Contract.Api.SortDirection SortDirection { get; set; }
        public SettlementAccountingFlowRelationSortProperty SortProperty { get; set; }
    }
}
