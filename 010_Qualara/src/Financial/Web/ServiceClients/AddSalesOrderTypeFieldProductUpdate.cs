/*
 * SalesOrderTypeField update naming a product, its display text and a decimal quantity, all
 * required; Uuid is an Optional Guid.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddSalesOrderTypeFieldProductUpdate : IModelUpdateContract<SalesOrderTypeField>
    {
        public required string ProductDisplayValue { get; set; }
        public required int ProductId { get; set; }
        public required decimal Quantity { get; set; }
        public Optional<Guid> Uuid { get; set; }
    }
}
