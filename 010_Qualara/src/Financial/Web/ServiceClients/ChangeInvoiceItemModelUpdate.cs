/*
 * Update contract for one invoice item, applied against InvoiceModificationContext rather than the
 * invoice itself. ItemId is required and selects the item. Every other field is wrapped in
 * Optional, covering prices, discounts, quantity, location, notes, VAT exemption, employee, and
 * financial, inventory and contra-account data. Most fields repeat those of
 * ChangeDispatchItemModelUpdate, with invoice-specific additions.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeInvoiceItemModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public Optional<SaleItemCalculatedDiscountModel> CalculatedDiscount { get; set; }
    public Optional<SaleContraAccountSettings> ContraAccountSettings { get; set; }
    public Optional<string> DisplayName { get; set; }
    public Optional<int?> EmployeeUserId { get; set; }
    public Optional<SalesItemFinancialData> FinancialData { get; set; }
    public Optional<FixedPriceGroup> FixedPriceGroup { get; set; }
    public Optional<bool> ForceSaleAsNew { get; set; }
    public Optional<string> InitialSaleIdentifier { get; set; }
    public Optional<string> InternalNoteSource { get; set; }
    public Optional<SalesItemInventoryData> InventoryItemData { get; set; }
    public Optional<bool> IsExemptVat { get; set; }
    /// <summary>
    /// The three manual-change flags sit beside FinancialData, Location and Price. This class does
    /// not link them, so each flag is set separately from the value it names.
    /// </summary>
    public Optional<bool> IsFinancialDataChangedManually { get; set; }
    public Optional<bool> IsLocationChangedManually { get; set; }
    public Optional<bool> IsPriceChangedManually { get; set; }
    public required int ItemId { get; set; }
    public Optional<StockLocation> Location { get; set; }
    public Optional<decimal> ManualDiscountAmount { get; set; }
    public Optional<decimal?> OverpriceAmount { get; set; }
    /// <summary>
    /// Price and PriceInCurrency are independent fields here; setting one does not derive the
    /// other.
    /// </summary>
    public Optional<decimal> Price { get; set; }
    public Optional<decimal> PriceInCurrency { get; set; }
    public Optional<string> PublicNoteSource { get; set; }
    public Optional<decimal> Quantity { get; set; }
    public Optional<RelatedItemData> RelatedItem { get; set; }
    public Optional<decimal?> SuggestedNetPrice { get; set; }
    public Optional<SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }
}
