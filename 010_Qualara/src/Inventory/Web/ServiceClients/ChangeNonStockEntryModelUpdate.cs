/*
 * Optional changes to a non-stock entry's prices, quantity, parties, description and dates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeNonStockEntryModelUpdate
    : IModelUpdateContract<NonStockEntry>
{
    public Optional<decimal> CostPrice { get; set; }
    public Optional<int?> CustomerActorId { get; set; }
    public Optional<string> Description { get; set; }
    /// <summary>
    /// FinancialDate and the actor ids are nullable inside Optional, so null can be carried as a
    /// value; RegistrationDate is not nullable and cannot carry null.
    /// </summary>
    public Optional<DateTimeOffset?> FinancialDate { get; set; }
    public Optional<decimal> Quantity { get; set; }
    public Optional<DateTimeOffset> RegistrationDate { get; set; }
    public Optional<decimal> SalesPrice { get; set; }
    public Optional<int?> SupplierActorId { get; set; }
}
