/*
 * StockDate is 1 and the rest follow by position, ending at MainSupplierIdentifier = 14; inserting
 * a member shifts every value after it.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InventoryEntryInfoSortProperty
{
    StockDate = 1,
    AppendixNo,
    SourceKind,
    SourceIdentifier,
    AlternativeAppendixNumber,
    CreatedAt,
    CostAmount,
    SalesAmount,
    CategoryIdentifier,
    EffectiveFinancialDate,
    SalesAmountBeforeDiscount,
    DiscountAmount,
    FinancialDate,
    MainSupplierIdentifier
}
