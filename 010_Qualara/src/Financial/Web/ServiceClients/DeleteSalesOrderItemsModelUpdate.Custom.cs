/*
 * Update for a SalesOrder that lists the ids of the items to delete.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeleteSalesOrderItemsModelUpdate : IModelUpdateContract<SalesOrder>
    {
        public required IReadOnlyList<int> IdsToDelete { get; set; }
    }
}
