/*
 * Gives a compact identity for a product: its Id, identifier, display text and ProductKind, plus
 * whether quantities of it may be fractional.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Media.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients
{
    [System.Diagnostics.DebuggerDisplay("ProductDescriptor Id={Id}")]
    public class ProductDescriptor
    {
        public string DisplayValue { get; set; }
        public int Id { get; set; }
        public bool IsFractionalQuantityAllowed { get; set; }
        public ProductKind Kind { get; set; }
        public string ProductIdentifier { get; set; }
    }
}
