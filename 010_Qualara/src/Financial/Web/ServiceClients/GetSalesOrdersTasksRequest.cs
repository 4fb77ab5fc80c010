using System.Collections.Generic;
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Retrieve all tasks for the given sales orders.
    /// </summary>
    public class GetSalesOrdersTasksRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// This is required and not Optional, so a request without the list of sales order ids
        /// cannot be built.
        /// </summary>
        public required IList<int> SalesOrderIds { get; set; }
    }
}
