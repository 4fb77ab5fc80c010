/*
 * Batches variant commands to create, delete and update variants, plus updates to their purchase
 * quantity settings.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantCommandsContainer
{
    public IList<CreateProductVariantCommand> CreateProductVariantCommands { get; set; } = new List<CreateProductVariantCommand>();

    public IList<DeleteProductVariantCommand> DeleteProductVariantCommands { get; set; } = new List<DeleteProductVariantCommand>();

    public IList<UpdateProductVariantCommand> UpdateProductVariantCommands { get; set; } = new List<UpdateProductVariantCommand>();

    /// <summary>
    /// Unlike the three command lists, which start empty, this one is wrapped in Optional and has
    /// no initializer.
    /// </summary>
    public Optional<IList<UpdateProductVariantPurchaseQuantitySettingsCommand>> UpdateProductVariantPurchaseQuantitySettingsCommands { get; set; }
}
