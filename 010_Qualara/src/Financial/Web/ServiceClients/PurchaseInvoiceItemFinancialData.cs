/*
 * Holds account numbers and VAT settings for an invoice item. The three nullable Used fields sit
 * beside the non-nullable addition, subtraction and cost-of-sales accounts, and no code here links
 * them.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseInvoiceItemFinancialData {
   public int AdditionStockAccountNumber { get; set; }
   public int CostOfSalesAccountNumber { get; set; }
   public int? CustomVatTypeId { get; set; }
   public int StockAccountNumber { get; set; }
   public int SubtractionStockAccountNumber { get; set; }
   public int? UsedAdditionStockAccountNumber { get; set; }
   public int? UsedCostOfSalesAccountNumber { get; set; }
   public int? UsedSubtractionStockAccountNumber { get; set; }
   public decimal? VatRate { get; set; }
   public int? VatTypeId { get; set; }
}
