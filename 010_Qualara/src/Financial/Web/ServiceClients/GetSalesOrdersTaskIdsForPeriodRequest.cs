/*
 * Request for task ids in a period bounded by the required FromDate and ToDate, both
 * DateTimeOffset values.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    // API usage page: SalesOrders/Tasks
    public class GetSalesOrdersTaskIdsForPeriodRequest : IRequest, IPolymorphicModel
    {
        public required DateTimeOffset FromDate { get; set; }

        public required DateTimeOffset ToDate { get; set; }
    }
}
