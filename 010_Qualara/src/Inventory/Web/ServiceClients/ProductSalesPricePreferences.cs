/*
 * Records, for one organizational unit and product, which sales price types are current, holding
 * each both as a SalesPriceType object and as an integer id.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// The debugger shows only Id, so the product and unit are not visible at a glance.
/// </summary>
[DebuggerDisplay("ProductSalesPricePreferences Id={Id}")]
public class ProductSalesPricePreferences
{
    public SalesPriceType CurrentOrdinalSalesPriceType { get; set; }

    public int CurrentOrdinalSalesPriceTypeId { get; set; }

    public SalesPriceType CurrentSalesPriceType { get; set; }

    public int CurrentSalesPriceTypeId { get; set; }

    public int Id { get; set; }

    public int OrganizationalUnitId { get; set; }

    public Product Product { get; set; }

    public int ProductId { get; set; }
}
