/*
 * Partial update of one composed product item, typed against ProductUpdateModel and addressed by
 * the required ComposedProductItemId.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeComposedProductItemModelUpdate
    : IModelUpdateContract<ProductUpdateModel>
{
    /// <summary>
    /// Nullable inside Optional, so null can be carried as a value here; Quantity and Order use
    /// non-nullable types and cannot carry null.
    /// </summary>
    public Optional<decimal?> AdditionalPricePercent { get; set; }
    public required int ComposedProductItemId { get; set; }
    public Optional<bool> IsMandatoryInRelatedProduct { get; set; }
    public Optional<bool> IsPrintOnReceiptOrInvoiceNeeded { get; set; }
    public Optional<int> Order { get; set; }
    public Optional<int> ProductId { get; set; }
    public Optional<decimal> Quantity { get; set; }
    public Optional<int?> VariantId { get; set; }
}
