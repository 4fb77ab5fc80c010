/*
 * Command that links a required related sales order source to the product instance with the given
 * InstanceId.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpsertProductInstanceRelatedSalesOrderCommand : ICommand
    {
        public required int InstanceId { get; set; }
        public required RelatedSalesOrderSource SalesOrder { get; set; }
    }
}
