using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// API usage page: Used in mobile time tracker.
    /// </summary>
    public class GetSalesOrderTimeTrackersRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// Both ids are required, so trackers are fetched for one user on one sales order.
        /// </summary>
        public required int SalesOrderId { get; set; }

        public required int UserId { get; set; }
    }
}
