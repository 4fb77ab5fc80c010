/*
 * Optional changes to a product attribute's core definition: kind, names, availability dimension,
 * printing and display flags, whether it is required, and sale validation.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductAttributeModelUpdate
    : IModelUpdateContract<ProductAttributeUpdateModel>
{
    public Optional<ProductAttributeAvailabilityDimensionKind> AvailabilityDimension { get; set; }
    public Optional<string> DisplayName { get; set; }
    /// <summary>
    /// Nullable inside Optional, so unlike Kind and AvailabilityDimension it can be carried as
    /// null.
    /// </summary>
    public Optional<DmrFieldKind?> DmrFieldKind { get; set; }
    public Optional<bool> IsAvailableInInlineMode { get; set; }
    public Optional<bool> IsPrintOnSaleAndInvoiceNeeded { get; set; }
    public Optional<bool> IsPrintOnSalesOrderNeeded { get; set; }
    public Optional<bool> IsRequired { get; set; }
    public Optional<ProductAttributeKind> Kind { get; set; }
    public Optional<bool> ShouldBeShownAsNotification { get; set; }
    public Optional<string> SystemName { get; set; }
    public Optional<ValidationOnSale> ValidationOnSale { get; set; }
}
