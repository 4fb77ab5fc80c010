/*
 * Carries a single required string identifier for looking up one product category.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductCategoryByIdentifierRequest: IRequest
    {
        public required string Identifier { get; set; }
    }
}
