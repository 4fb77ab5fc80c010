/*
 * Variant counterpart of ProductSalesPricePreferences, recording per unit which sales price types
 * are current for a variant. Each type is held both as an object and as an id, and the debugger
 * shows Id.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductVariantSalesPricePreferences Id={Id}")]
public class ProductVariantSalesPricePreferences
{
    public SalesPriceType CurrentOrdinalSalesPriceType { get; set; }

    public int CurrentOrdinalSalesPriceTypeId { get; set; }

    public SalesPriceType CurrentSalesPriceType { get; set; }

    public int CurrentSalesPriceTypeId { get; set; }

    public int Id { get; set; }

    public int OrganizationalUnitId { get; set; }

    public ProductVariant ProductVariant { get; set; }

    public int ProductVariantId { get; set; }
}
