/*
 * Looks up a product by its required global trade item number string, with an Optional
 * ProductProperties value attached.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductByGlobalTradeItemNumberRequest : IRequest
    {
        public required string GlobalTradeItemNumber { get; set; }

        public Optional<ProductProperties> PropertiesToLoad { get; set; }
    }
}
