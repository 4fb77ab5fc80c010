/*
 * Model update that applies one FixedAmount to the SalesOrder items listed by Guid in
 * ItemUniqueIds. AsOneLine, FixedAmount and the id list are required, while GroupLineText is an
 * Optional nullable string.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderItemsFixedPriceModelUpdate : IModelUpdateContract<SalesOrder>
    {
        public required bool AsOneLine { get; set; }
        public required decimal FixedAmount { get; set; }
        public Optional<string?> GroupLineText { get; set; }
        public required List<Guid> ItemUniqueIds { get; set; }
    }
}
