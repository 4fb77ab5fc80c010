/*
 * Discount update naming a product and its display text.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddExcludedProductModelUpdate : IModelUpdateContract<Discount>
    {
        public required string ProductDisplayValue { get; set; }
        public required int ProductId { get; set; }
        /// <summary>
        /// Required even though it is nullable, so every initializer must set it, even if only to
        /// null; AddProductModelUpdate does not require it.
        /// </summary>
        public required int? VariantId { get; set; }
    }
}
