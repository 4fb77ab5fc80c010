/*
 * Command adding several AddProductDescriptor entries to one sales order; both the list and the
 * order id are required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddProductsToSalesOrderCommand : ICommand, IRequest
    {
        public required IList<AddProductDescriptor> Products { get; set; }
        public required int SalesOrderId { get; set; }
    }
}
