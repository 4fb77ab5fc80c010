using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// API usage page: /#/sales-orders/#/creation,creator,0,st,[saleOrderTypeId=%s],[postAction=all],
    /// random token param.
    /// API usage page: /#/sales-orders/#/create
    /// </summary>
    public class GetSalesOrderTypeRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// Id is the sales order type id used when building a new order.
        /// </summary>
        public required int Id { get; set; }
    }
}
