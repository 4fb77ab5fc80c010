/*
 * Describes a request to create one product instance, identified by its required SerialNumber and
 * Product, and is answered with a ProductInstanceCreateResult. Through IMayDependOnInputCommand it
 * names ProductUpdateResult, the result type of CreateProductCommand, as a possible input.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductInstanceCommand : ICommandWithResult<ProductInstanceCreateResult>, IMayDependOnInputCommand<ProductUpdateResult>
    {
        /// <summary>
        /// ModelUpdates begins as an empty list, not null.
        /// </summary>
        public CreateProductInstanceCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<ProductInstanceModel>>();
        }

        public Optional<string> BarCode {  get; set; }
        public Optional<string> Identifier { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<ProductInstanceModel>> ModelUpdates { get; set; }
        public required ProductReference Product { get; set; }
        public Optional<ProductVariantReference> ProductVariant { get; set; }
        public required string SerialNumber { get; set; }
    }
}
