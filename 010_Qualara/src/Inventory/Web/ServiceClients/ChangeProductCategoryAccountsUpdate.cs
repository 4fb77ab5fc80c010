/*
 * Optional changes to the accounting account numbers that a product category uses within one
 * organizational unit, which must be named.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductCategoryAccountsUpdate
    : IModelUpdateContract<ProductCategory>
{
    public Optional<int> AdditionStockAccountNumber { get; set; }
    public Optional<int> CostOfSalesAccountNumber { get; set; }
    /// <summary>
    /// Accounts typed int?, such as this one, can be carried as null; accounts typed int, such as
    /// SalesAccountNumber, cannot.
    /// </summary>
    public Optional<int?> DeprecationAccountNumber { get; set; }
    public Optional<int> DiscountAccountNumber { get; set; }
    public Optional<int?> DiscountAccountWithoutVatNumber { get; set; }
    /// <summary>
    /// Required, so each update targets the accounts of a single organizational unit; changing
    /// several units takes several updates.
    /// </summary>
    public required int OrganizationalUnitId { get; set; }
    public Optional<int?> OverpriceRegulationAccountNumber { get; set; }
    public Optional<int?> RentAccountNumber { get; set; }
    public Optional<int> SalesAccountNumber { get; set; }
    public Optional<int> SalesAccountWithoutVatNumber { get; set; }
    public Optional<int?> ServiceAdditionAccountNumber { get; set; }
    public Optional<int?> ServiceSalesAccountNumber { get; set; }
    public Optional<int?> ServiceSalesAccountWithoutVatNumber { get; set; }
    public Optional<int?> SubscriptionAccountNumber { get; set; }
    public Optional<int> SubstractionStockAccountNumber { get; set; }
    public Optional<int?> UsedAdditionStockAccountNumber { get; set; }
    public Optional<int?> UsedCostOfSalesAccountNumber { get; set; }
    public Optional<int> UsedSalesAccountNumber { get; set; }
    public Optional<int?> UsedSubstractionStockAccountNumber { get; set; }
}
