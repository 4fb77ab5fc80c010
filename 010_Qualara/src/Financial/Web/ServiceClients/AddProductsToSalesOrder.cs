/*
 * Sales order action holding a nullable cause reference and a product list that starts empty.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddProductsToSalesOrder : ISalesOrderAction
    {
        public string? CauseReference { get; set; }
        public IList<AddProductToSalesOrder> Products { get; set; } = [];
    }
}
