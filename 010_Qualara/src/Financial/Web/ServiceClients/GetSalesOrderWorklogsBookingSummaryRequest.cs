/*
 * Request for the worklog booking summary of one sales order, whose id is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesOrderWorklogsBookingSummaryRequest : IRequest, IPolymorphicModel
    {
        public required int SalesOrderId { get; set; }
    }
}
