/*
 * Adds a product supplement to a supplement set. GlobalId, MinQuantity, MaxQuantity and ProductId
 * are required, while the custom sales price, the default quantity and the variant are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductSupplementModelUpdate : IModelUpdateContract<ProductSupplementSet>
{
    public Optional<decimal> CustomSalesPrice { get; set; }
    public Optional<int> DefaultQuantity { get; set; }
    public required Guid GlobalId { get; set; }
    public required int MaxQuantity { get; set; }
    public required int MinQuantity { get; set; }
    public required int ProductId { get; set; }
    public Optional<int> VariantId { get; set; }
}
