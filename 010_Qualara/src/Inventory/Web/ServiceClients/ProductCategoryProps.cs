/*
 * Holds the ledger account numbers and stock flags set for a product category, and a record type
 * that attaches one such set to a category within an organizational unit.
 * ProductCategoryPropsRecord carries the settings in Item, next to ItemId, ProductCategoryId,
 * OrganizationalUnitId, ParentId and a RecordKind of InheritanceRecordKind, so settings are keyed
 * by both category and unit. Neither class has any logic. The DebuggerDisplay attributes only
 * change how instances show in a debugger.
 */
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Media.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients
{
    [System.Diagnostics.DebuggerDisplay("ProductCategoryProps Id={Id}")]
    public class ProductCategoryProps
    {
        /// <summary>
        /// The non-nullable account numbers read 0 when never set, while the int? ones stay null. A
        /// reader therefore can't tell an unset required account from account 0.
        /// </summary>
        public int AdditionStockAccountNumber { get; set; }
        public bool AutoUpdateCostPrice { get; set; }
        public int CostOfSalesAccountNumber { get; set; }
        public SalesPriceType DefaultSalesPriceType { get; set; }
        public int? DefaultSalesPriceTypeId { get; set; }
        public int? DeprecationAccountNumber { get; set; }
        public int DiscountAccountNumber { get; set; }
        public int? DiscountAccountWithoutVatNumber { get; set; }
        public int Id { get; set; }
        public bool IsAutoBookStockAllowed { get; set; }
        public int? OverpriceRegulationAccountNumber { get; set; }
        public int? RentAccountNumber { get; set; }
        public int SalesAccountNumber { get; set; }
        public int SalesAccountWithoutVatNumber { get; set; }
        public int? ServiceAdditionAccountNumber { get; set; }
        public int? ServiceSalesAccountNumber { get; set; }
        public int? ServiceSalesAccountWithoutVatNumber { get; set; }
        public int? SubscriptionAccountNumber { get; set; }
        public int SubstractionStockAccountNumber { get; set; }
        public int? UsedAdditionStockAccountNumber { get; set; }
        public int? UsedCostOfSalesAccountNumber { get; set; }
        public int UsedSalesAccountNumber { get; set; }
        public int? UsedSubstractionStockAccountNumber { get; set; }
    }
    [System.Diagnostics.DebuggerDisplay("ProductCategoryPropsRecord Id={Id}")]
    public class ProductCategoryPropsRecord
    {
        public int Id { get; set; }
        public bool IsArchived { get; set; }
        /// <summary>
        /// ItemId is nullable, so a record can exist with no props set attached. Item and ItemId
        /// are assigned independently, and nothing here keeps them in step.
        /// </summary>
        public ProductCategoryProps Item { get; set; }
        public int? ItemId { get; set; }
        public int Key { get; set; }
        public int OrganizationalUnitId { get; set; }
        public int? ParentId { get; set; }
        public ProductCategory ProductCategory { get; set; }
        public int ProductCategoryId { get; set; }
        public InheritanceRecordKind RecordKind { get; set; }
    }
}
