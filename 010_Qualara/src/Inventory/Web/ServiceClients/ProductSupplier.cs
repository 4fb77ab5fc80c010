/*
 * Ties a supplier actor to a product, optionally to one variant, within one organizational unit,
 * with the supplier's identifier, a nullable cost price and a main flag.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductSupplier Id={Id}")]
public class ProductSupplier
{
    public decimal? CostPrice { get; set; }

    public int Id { get; set; }

    public bool IsMain { get; set; }

    public int OrganizationalUnitId { get; set; }

    public int ProductId { get; set; }

    public int SupplierActorId { get; set; }

    public string SupplierIdentifier { get; set; }

    public int? VariantId { get; set; }
}
