/*
 * One match from looking up products by supplier identifier, holding the product, an optional
 * variant, the identifier and the supplier's unit.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductSupplierByIdentifierResultItem
{
    public ProductDescriptor Product { get; set; }

    public int ProductId { get; set; }

    public string SupplierIdentifier { get; set; }

    public int SupplierOrganizationalUnitId { get; set; }

    public ProductVariantDescriptor? Variant { get; set; }
}
