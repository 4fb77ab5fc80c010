/*
 * Request for the available signature reports of one sales order, given by the required
 * SalesOrderId.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// API usage page: order_view.html#/stock_id/0,tab,"signature_tab".
    /// </summary>
    public class GetSignatureAvailableReportsRequest : IRequest, IPolymorphicModel
    {
        public required int SalesOrderId { get; set; }
    }
}
