/*
 * A sort key and direction for sales. Both are required, so an object initializer must set them
 * both.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleSortInfo {
        public required SaleSortProperty Property { get; set; }
        public required Core.Contract.Api.SortDirection SortDirection { get; set; }
    }
}
