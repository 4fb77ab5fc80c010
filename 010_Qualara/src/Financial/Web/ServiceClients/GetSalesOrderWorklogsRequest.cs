/*
 * Request for the worklogs of one sales order, given by the required SalesOrderId.
 */
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesOrderWorklogsRequest : IRequest, IPolymorphicModel
    {
        public required int SalesOrderId { get; set; }
    }
}
