/*
 * Holds the values for adding an item to a composed product, as an update contract for
 * ProductUpdateModel. AdditionalPricePercent and VariantId wrap nullable types in Optional, so
 * null is a value they can carry.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddComposedProductItemModelUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public Optional<decimal?> AdditionalPricePercent { get; set; }
    public required bool IsMandatoryInRelatedProduct { get; set; }
    public required bool IsPrintOnReceiptOrInvoiceNeeded { get; set; }
    public required int Order { get; set; }
    public required int ProductId { get; set; }
    public required decimal Quantity { get; set; }
    public Optional<int?> VariantId { get; set; }
}
