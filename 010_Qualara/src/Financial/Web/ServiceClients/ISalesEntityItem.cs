/*
 * Describes a sales line item as a set of settable properties. They cover amounts before and after
 * discount, VAT, price in two forms, stock location, and optional financial and inventory data.
 */
namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesEntityItem
{
    decimal Amount { get; set; }

    decimal AmountBeforeDiscount { get; set; }

    /// <summary>
    /// FinancialData, InventoryItemData and ItemCurrency are nullable, so readers must handle null;
    /// Location is declared non-nullable.
    /// </summary>
    SalesItemFinancialData? FinancialData { get; set; }

    bool ForceSaleAsNew { get; set; }

    int Id { get; set; }

    SalesItemInventoryData? InventoryItemData { get; set; }

    bool IsCurrencyAmountPrimary { get; set; }

    bool IsExemptVat { get; set; }

    bool IsFinancialDataChangedManually { get; set; }

    bool IsProductInstancePurchase { get; set; }

    CurrencyInfo? ItemCurrency { get; set; }

    StockLocation Location { get; set; }

    decimal ManualDiscountAmount { get; set; }

    int Order { get; set; }

    decimal Price { get; set; }

    decimal PriceInCurrency { get; set; }

    Guid Uuid { get; set; }

    decimal VatAmount { get; set; }
}
