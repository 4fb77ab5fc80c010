/*
 * Discount update naming a product and its display text, both required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddProductModelUpdate : IModelUpdateContract<Discount>
    {
        public required string ProductDisplayValue { get; set; }
        public required int ProductId { get; set; }
        /// <summary>
        /// Plain nullable and not required, so an initializer may leave it out.
        /// </summary>
        public int? VariantId { get; set; }
    }
}
