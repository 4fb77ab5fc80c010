/*
 * Describes a request to create a supplier record for a product and is answered with an int.
 * Through IMayDependOnInputCommand it names ProductUpdateResult, which CreateProductCommand
 * returns, as a possible input. CreateProductSupplierModel repeats the supplier fields, but
 * without Product, ModelUpdates or any required member.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductSupplierCommand : ICommandWithResult<int>, IMayDependOnInputCommand<ProductUpdateResult>
    {
        /// <summary>
        /// ModelUpdates begins empty, so callers can append to it without a null check.
        /// </summary>
        public CreateProductSupplierCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<ProductSupplier>>();
        }

        /// <summary>
        /// CostPrice is required yet nullable: the initializer must assign it, but null is an
        /// accepted value.
        /// </summary>
        public required decimal? CostPrice { get; set; }
        public Optional<bool> FillSupplierIdentifierWithProductIdentifier { get; set; }
        public Optional<bool> MarkAsMain { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<ProductSupplier>> ModelUpdates { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required ProductReference Product { get; set; }
        public Optional<ProductVariantReference> ProductVariant { get; set; }
        public required int SupplierActorId { get; set; }
        public Optional<string> SupplierIdentifier { get; set; }
    }

    /// <summary>
    /// Has no required members, so any property may be left out; in that case CostPrice stays null
    /// and SupplierActorId stays 0.
    /// </summary>
    public class CreateProductSupplierModel
    {
        public decimal? CostPrice { get; set; }
        public Optional<bool> FillSupplierIdentifierWithProductIdentifier { get; set; }
        public Optional<bool> MarkAsMain { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public Optional<ProductVariantReference> ProductVariant { get; set; }
        public int SupplierActorId { get; set; }
        public Optional<string> SupplierIdentifier { get; set; }
    }
}
