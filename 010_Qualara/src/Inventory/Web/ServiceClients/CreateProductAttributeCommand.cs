/*
 * Creates a product attribute whose display name, system name, kind and enabled and required flags
 * must be set, with Optional availability dimension and sale validation; ModelUpdates starts empty
 * and holds contracts over ProductAttributeUpdateModel rather than the attribute itself; result is
 * int.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductAttributeCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
    {
        public Qualara.Core.Contract.Api.Optional<ProductAttributeAvailabilityDimensionKind> AvailabilityDimension { get; set; }

        public required string DisplayName { get; set; }

        public required bool IsEnabled { get; set; }

        public required bool IsRequired { get; set; }

        public required ProductAttributeKind Kind { get; set; }

        public List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductAttributeUpdateModel>> ModelUpdates { get; set; }
            = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductAttributeUpdateModel>>();

        public required string SystemName { get; set; }

        public Qualara.Core.Contract.Api.Optional<ValidationOnSale> ValidationOnSale { get; set; }
    }
}
