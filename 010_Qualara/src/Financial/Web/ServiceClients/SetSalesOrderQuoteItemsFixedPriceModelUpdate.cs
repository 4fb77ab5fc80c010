/*
 * Model update that applies one FixedAmount to the SalesOrderQuote items listed by Guid in
 * ItemUniqueIds. AsOneLine, FixedAmount and the id list are required, and GroupLineText is an
 * Optional nullable string.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderQuoteItemsFixedPriceModelUpdate : IModelUpdateContract<SalesOrderQuote>
    {
        public required bool AsOneLine { get; set; }
        public required decimal FixedAmount { get; set; }
        public Optional<string?> GroupLineText { get; set; }
        public required List<Guid> ItemUniqueIds { get; set; }
    }
}
