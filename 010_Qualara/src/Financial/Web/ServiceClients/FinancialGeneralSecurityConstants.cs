/*
 * Permission and permission-category system names for the financial area, plus the entity type
 * name and numeric id. Category constants are the dotted prefixes that their permissions extend.
 * For example, the purchase invoice category is financial.purchase.invoice and its book permission
 * is financial.purchase.invoice.book. All members are const, so their values are copied into
 * calling assemblies at compile time, and a changed string takes effect only after those
 * assemblies are rebuilt.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialGeneralSecurityConstants
    {
        public const string AllowChangeBookedInvoicePermission = "financial.allow.change.booked.invoice";
        /// <summary>
        /// Although named like a category, this is a permission whose value puts allow in front of
        /// the credit notes category string declared below.
        /// </summary>
        public const string AllowCreditNotesPermissionTypeSystemName = "financial.allow.credit.notes";
        /// <summary>
        /// This constant sits under the purchase order prefix even though its name refers to sales
        /// prices.
        /// </summary>
        public const string AllowCustomSalesPricePermission = "financial.purchase.order.custom.sales.price";
        public const string AllowExportSafTPermission = "financial.allow.export.saf.t";
        public const string AllowImportSafTPermission = "financial.allow.import.saf.t";
        public const string AllowManualChangeAccountOnInvoicePermission = "financial.allow.manual.change.account";
        public const string AllowManualChangeAccountOnPurchaseInvoicePermission = "financial.purchase.invoice.allow.manual.change.account";
        public const string AllowManualChangeAccountOnSalesOrderPermission = "financial.allow.manual.change.account.on.sales.order";
        public const string ApprovePurchaseInvoicesForOthersPermission = "financial.purchase.invoice.approve.for.others";
        public const string ApprovePurchaseOrders = "financial.purchase.order.approve";
        public const string BookPurchaseInvoicePermission = "financial.purchase.invoice.book";
        public const string CreateMultipleGiftCardsPermission = "financial.gift.multiple";
        public const string CreditNotesCategorySystemName = "financial.credit.notes";
        public const string DiscardGiftCardPermission = "financial.gift.card.discard";
        /// <summary>
        /// This is the only non-string member; it pairs the numeric id 1 with EntityTypeSystemName,
        /// financial.general.
        /// </summary>
        public const int EntityId = 1;
        public const string EntityTypeSystemName = "financial.general";
        public const string FinancialImportExportCategorySystemName = "financial.import.export";
        public const string FinancialImportExportSetupPermission = "financial.import.export.setup";
        public const string FinancialImportExportUsePermission = "financial.import.export.use";
        public const string FinancialSafTCategorySystemName = "financial.saf.t";
        public const string GiftCardPermissionTypeCategorySystemName = "financial.gift.card";
        public const string InvoiceCategorySystemName = "financial.invoices";
        public const string ManageMyDayForOthersPermission = "financial.manage.my.day.for.others";
        public const string PricesPermissionTypeCategorySystemName = "financial.prices";
        public const string PurchaseInvoiceCategorySystemName = "financial.purchase.invoice";
        public const string PurchaseOrderPermissionTypeCategorySystemName = "financial.purchase.order";
        public const string RebookInvoicePermission = "financial.invoice.rebook";
        public const string RebookPurchaseInvoicePermission = "financial.purchase.invoice.rebook";
        public const string ResetEanInvoicePermission = "financial.invoice.reset.ean.invoice";
        public const string SalesOrderPermissionTypeCategorySystemName = "financial.sales.order";
        /// <summary>
        /// This category's last segment contains a hyphen, unlike the purely dotted names around
        /// it.
        /// </summary>
        public const string MisaviaMobilePermissionTypeCategorySystemName = "financial.misavia-mobile";
        public const string SeeCostPricePermission = "financial.see.cost.price";
        public const string SeeSalesPricePermission = "financial.see.sales.price";
        public const string ShowSalesOrderPricesPermission = "financial.sales.order.show.prices";
        public const string UndoDiscardGiftCardPermission = "financial.gift.undo.discard";
    }
}
