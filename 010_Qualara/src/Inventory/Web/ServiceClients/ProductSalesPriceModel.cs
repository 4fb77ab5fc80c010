/*
 * Holds one sales price as a nullable amount and quantity, with the unit it was defined on, its
 * price type, two flags and its last modification info.
 */
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductSalesPriceModel
{
    public decimal? Amount { get; set; }

    public int? DefinedOnOrganizationalUnitId { get; set; }

    public bool IsAmountImmutable { get; set; }

    public bool IsCurrentOnOtherLevel { get; set; }

    public decimal? Quantity { get; set; }

    public int SalesPriceId { get; set; }

    public SalesPriceType SalesPriceType { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}
