/*
 * Groups a product, an organizational unit, a nullable customer actor id and four flags; every
 * member is required, so initializers must set all seven, even the customer id, possibly to null.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesItemFinancialDataKey
{
    public required int? CustomerActorId { get; set; }
    public required bool ForceSaleAsNew { get; set; }
    public required bool IsExemptVat { get; set; }
    public required bool IsProductInstancePurchase { get; set; }
    public required bool IsUsed { get; set; }
    public required int OrganizationalUnitId { get; set; }
    public required int ProductId { get; set; }
}
