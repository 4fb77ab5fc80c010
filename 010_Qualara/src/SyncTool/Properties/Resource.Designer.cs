namespace Qualara.SyncTool.Properties {
    using System;
    
    
    /// <summary>
    ///   En stærkt typet ressourceklasse til at søge efter lokaliserede strenge osv.
    /// </summary>
    // Denne klasse blev automatisk genereret af StronglyTypedResourceBuilder
    // klassen via et værktøj som ResGen eller Visual Studio.
    // Hvis De vil tilføje eller fjerne medlemmer, skal De redigere .ResX-filen
    // og derefter genstarte ResGen.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Returnerer den cachelagrede ResourceManager-forekomst, der bruges af denne klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Qualara.SyncTool.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Tilsidesæt den aktuelle trådkulturs CurrentUICulture-egenskab for alle
        ///   ressourceopslag ved hjælp af denne stærkt typede ressourceklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Account budget.
        /// </summary>
        public static string ActionAcountBudgetImportAction {
            get {
                return ResourceManager.GetString("ActionAcountBudgetImportAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Actors.
        /// </summary>
        public static string ActionActors {
            get {
                return ResourceManager.GetString("ActionActors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bar Codes.
        /// </summary>
        public static string ActionBarCodes {
            get {
                return ResourceManager.GetString("ActionBarCodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Breakdown Products.
        /// </summary>
        public static string ActionBreakdownProducts {
            get {
                return ResourceManager.GetString("ActionBreakdownProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Financial Accounts.
        /// </summary>
        public static string ActionChartOfAccountFinancialAccounts {
            get {
                return ResourceManager.GetString("ActionChartOfAccountFinancialAccounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Headlines.
        /// </summary>
        public static string ActionChartOfAccountHeadlines {
            get {
                return ResourceManager.GetString("ActionChartOfAccountHeadlines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interval Accounts.
        /// </summary>
        public static string ActionChartOfAccountIntervalAccounts {
            get {
                return ResourceManager.GetString("ActionChartOfAccountIntervalAccounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart of Accounts.
        /// </summary>
        public static string ActionChartOfAccounts {
            get {
                return ResourceManager.GetString("ActionChartOfAccounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sum From Accounts.
        /// </summary>
        public static string ActionChartOfAccountSumFromAccounts {
            get {
                return ResourceManager.GetString("ActionChartOfAccountSumFromAccounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component Product.
        /// </summary>
        public static string ActionComposedProducts {
            get {
                return ResourceManager.GetString("ActionComposedProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creditor categories.
        /// </summary>
        public static string ActionCreditorCategories {
            get {
                return ResourceManager.GetString("ActionCreditorCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customers.
        /// </summary>
        public static string ActionCustomers {
            get {
                return ResourceManager.GetString("ActionCustomers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Customer Delivery Addresses.
        /// </summary>
        public static string ActionCustomerDeliveryAddresses {
            get {
                return ResourceManager.GetString("ActionCustomerDeliveryAddresses", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Customer Contact Persons.
        /// </summary>
        public static string ActionCustomerContactPersons {
            get {
                return ResourceManager.GetString("ActionCustomerContactPersons", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Customer Subscriptions.
        /// </summary>
        public static string ActionCustomerSubscriptions {
            get {
                return ResourceManager.GetString("ActionCustomerSubscriptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Debtor categories.
        /// </summary>
        public static string ActionDebtorCategories {
            get {
                return ResourceManager.GetString("ActionDebtorCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Digital inbox.
        /// </summary>
        public static string ActionDigitalInboxImport {
            get {
                return ResourceManager.GetString("ActionDigitalInboxImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dmr.
        /// </summary>
        public static string ActionDmrImport {
            get {
                return ResourceManager.GetString("ActionDmrImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discount Product.
        /// </summary>
        public static string ActionDiscount {
            get {
                return ResourceManager.GetString("ActionDiscount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-Bike Product Export.
        /// </summary>
        public static string ActionEBikeProductExport {
            get {
                return ResourceManager.GetString("ActionEBikeProductExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-Bike Sell Out.
        /// </summary>
        public static string ActionEBikeSellOut {
            get {
                return ResourceManager.GetString("ActionEBikeSellOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-Bike Stock Level.
        /// </summary>
        public static string ActionEBikeStockLevel {
            get {
                return ResourceManager.GetString("ActionEBikeStockLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Execute External Program.
        /// </summary>
        public static string ActionExecuteExternalProgram {
            get {
                return ResourceManager.GetString("ActionExecuteExternalProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Execute SQL.
        /// </summary>
        public static string ActionExecuteSql {
            get {
                return ResourceManager.GetString("ActionExecuteSql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Custom SQL.
        /// </summary>
        public static string ActionExportCustomSql {
            get {
                return ResourceManager.GetString("ActionExportCustomSql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-conomic.
        /// </summary>
        public static string ActionExportEConomic {
            get {
                return ResourceManager.GetString("ActionExportEConomic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export email.
        /// </summary>
        public static string ActionExportEmail {
            get {
                return ResourceManager.GetString("ActionExportEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachment.
        /// </summary>
        public static string ActionFinancialAppendixAttachment {
            get {
                return ResourceManager.GetString("ActionFinancialAppendixAttachment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Financial draft entries.
        /// </summary>
        public static string ActionFinancialDraftEntries {
            get {
                return ResourceManager.GetString("ActionFinancialDraftEntries", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to FTP Download.
        /// </summary>
        public static string ActionFTPDownload {
            get {
                return ResourceManager.GetString("ActionFTPDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unzip.
        /// </summary>
        public static string ActionUnzip {
            get {
                return ResourceManager.GetString("ActionUnzip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split CSV.
        /// </summary>
        public static string ActionSplitCsv {
            get {
                return ResourceManager.GetString("ActionSplitCsv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel to CSV.
        /// </summary>
        public static string ActionExcelToCsv {
            get {
                return ResourceManager.GetString("ActionExcelToCsv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nets settlement.
        /// </summary>
        public static string ActionNetsSettlement {
            get {
                return ResourceManager.GetString("ActionNetsSettlement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check Url.
        /// </summary>
        public static string ActionCheckUrl {
            get {
                return ResourceManager.GetString("ActionCheckUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download Url.
        /// </summary>
        public static string ActionDownloadUrl {
            get {
                return ResourceManager.GetString("ActionDownloadUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FTP Upload.
        /// </summary>
        public static string ActionFTPUpload {
            get {
                return ResourceManager.GetString("ActionFTPUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gift card.
        /// </summary>
        public static string ActionGiftCard {
            get {
                return ResourceManager.GetString("ActionGiftCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gift card settlement.
        /// </summary>
        public static string ActionGiftCardSettlement {
            get {
                return ResourceManager.GetString("ActionGiftCardSettlement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gift card settlement internal transfer.
        /// </summary>
        public static string ActionInternalTransferSettlement {
            get {
                return ResourceManager.GetString("ActionInternalTransferSettlement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} - {1}.
        /// </summary>
        public static string GiftCardSettlementInvoceDatePeriode {
            get {
                return ResourceManager.GetString("GiftCardSettlementInvoceDatePeriode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Receivable giftcards.
        /// </summary>
        public static string GiftCardSettlementLineSpecification {
            get {
                return ResourceManager.GetString("GiftCardSettlementLineSpecification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to gc_settlement_version.
        /// </summary>
        public static string GiftCardSettlementInvoiceKey {
            get {
                return ResourceManager.GetString("GiftCardSettlementInvoiceKey", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to gc_settlement_purchase_invoice.
        /// </summary>
        public static string GiftCardSettlementPurchaseInvoiceKey {
            get {
                return ResourceManager.GetString("GiftCardSettlementPurchaseInvoiceKey", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invoice.
        /// </summary>
        public static string ActionInvoice {
            get {
                return ResourceManager.GetString("ActionInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invoice Item.
        /// </summary>
        public static string ActionInvoiceItem {
            get {
                return ResourceManager.GetString("ActionInvoiceItem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase Invoice Item.
        /// </summary>
        public static string ActionPurchaseInvoiceItem {
            get {
                return ResourceManager.GetString("ActionPurchaseInvoiceItem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exchange Rates.
        /// </summary>
        public static string ActionExchangeRates {
            get {
                return ResourceManager.GetString("ActionExchangeRates", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (rate) already exists and has the same value – not updated..
        /// </summary>
        public static string ErrorExchangeRateCovered {
            get {
                return ResourceManager.GetString("ErrorExchangeRateCovered", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New exchange rate {0}/{1} for {2}  (1 {0} = {1} {3}):.
        /// </summary>
        public static string AiRunRateFormat {
            get {
                return ResourceManager.GetString("AiRunRateFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New exchange rate {0}/{1} for {2}  (1 {0} = {1} {3}):                                      .
        /// </summary>
        public static string AiRunRateLongHint {
            get {
                return ResourceManager.GetString("AiRunRateLongHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Currency (code) with id (id) is not in the Sapera currency table..
        /// </summary>
        public static string ErrorCurrencyNotInSapera {
            get {
                return ResourceManager.GetString("ErrorCurrencyNotInSapera", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase order.
        /// </summary>
        public static string ActionPurchaseOrder {
            get {
                return ResourceManager.GetString("ActionPurchaseOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase Order Item.
        /// </summary>
        public static string ActionPurchaseOrderItem {
            get {
                return ResourceManager.GetString("ActionPurchaseOrderItem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move Entries To New Location.
        /// </summary>
        public static string ActionMoveEntriesToNewLocation {
            get {
                return ResourceManager.GetString("ActionMoveEntriesToNewLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non Stock Entries.
        /// </summary>
        public static string ActionNonStockEntries {
            get {
                return ResourceManager.GetString("ActionNonStockEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment Terms.
        /// </summary>
        public static string ActionPaymentTerms {
            get {
                return ResourceManager.GetString("ActionPaymentTerms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product categories.
        /// </summary>
        public static string ActionProductCategories {
            get {
                return ResourceManager.GetString("ActionProductCategories", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product Instances.
        /// </summary>
        public static string ActionProductInstances {
            get {
                return ResourceManager.GetString("ActionProductInstances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Locations.
        /// </summary>
        public static string ActionProductLocations {
            get {
                return ResourceManager.GetString("ActionProductLocations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Products.
        /// </summary>
        public static string ActionProducts {
            get {
                return ResourceManager.GetString("ActionProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Suppliers.
        /// </summary>
        public static string ActionProductSuppliers {
            get {
                return ResourceManager.GetString("ActionProductSuppliers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchase Invoice.
        /// </summary>
        public static string ActionPurchaseInvoice {
            get {
                return ResourceManager.GetString("ActionPurchaseInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh Token.
        /// </summary>
        public static string ActionRefreshToken {
            get {
                return ResourceManager.GetString("ActionRefreshToken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refund Coupons.
        /// </summary>
        public static string ActionRefundCoupons {
            get {
                return ResourceManager.GetString("ActionRefundCoupons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Related Products.
        /// </summary>
        public static string ActionRelatedProducts {
            get {
                return ResourceManager.GetString("ActionRelatedProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restock.
        /// </summary>
        public static string ActionRestock {
            get {
                return ResourceManager.GetString("ActionRestock", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create Sales Order From Purchase Order.
        /// </summary>
        public static string ActionCreateSalesOrderFromPurchaseOrder {
            get {
                return ResourceManager.GetString("ActionCreateSalesOrderFromPurchaseOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product Supplier Cost Price From Hq.
        /// </summary>
        public static string ActionProductSupplierCostPriceFromHq {
            get {
                return ResourceManager.GetString("ActionProductSupplierCostPriceFromHq", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales Order.
        /// </summary>
        public static string ActionSalesOrder {
            get {
                return ResourceManager.GetString("ActionSalesOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales Order Item.
        /// </summary>
        public static string ActionSalesOrderItem {
            get {
                return ResourceManager.GetString("ActionSalesOrderItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SAPERA Command.
        /// </summary>
        public static string ActionSaperaCommand {
            get {
                return ResourceManager.GetString("ActionSaperaCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Tags.
        /// </summary>
        public static string ActionSearchTags {
            get {
                return ResourceManager.GetString("ActionSearchTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service types.
        /// </summary>
        public static string ActionServiceTypes {
            get {
                return ResourceManager.GetString("ActionServiceTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SharePoint.
        /// </summary>
        public static string ActionSharePoint {
            get {
                return ResourceManager.GetString("ActionSharePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stock draft entries (online).
        /// </summary>
        public static string ActionStockDraftEntries {
            get {
                return ResourceManager.GetString("ActionStockDraftEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subscription items.
        /// </summary>
        public static string ActionSubscriptionItems {
            get {
                return ResourceManager.GetString("ActionSubscriptionItems", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Subscriptions.
        /// </summary>
        public static string ActionSubscriptions {
            get {
                return ResourceManager.GetString("ActionSubscriptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suppliers.
        /// </summary>
        public static string ActionSuppliers {
            get {
                return ResourceManager.GetString("ActionSuppliers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vat Types.
        /// </summary>
        public static string ActionVatTypes {
            get {
                return ResourceManager.GetString("ActionVatTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web shop categories.
        /// </summary>
        public static string ActionWebShopCategories {
            get {
                return ResourceManager.GetString("ActionWebShopCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (supplierNumber) (customerNumber) – Customer not found in Sapera..
        /// </summary>
        public static string CustomerProvider_GetCustomer_Customer_not_found {
            get {
                return ResourceManager.GetString("CustomerProvider_GetCustomer_Customer_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapped to column {0}.
        /// </summary>
        public static string DetailFileMappedToColumn {
            get {
                return ResourceManager.GetString("DetailFileMappedToColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column mapping from a file to Sapera fields.
        /// </summary>
        public static string DetailFileMappingSetup {
            get {
                return ResourceManager.GetString("DetailFileMappingSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source column.
        /// </summary>
        public static string DetailFileSourceColumn {
            get {
                return ResourceManager.GetString("DetailFileSourceColumn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot resolve forward-to customer ({0}) – no supplier mapping and no default.
        /// </summary>
        public static string DigitalInboxImportAction_CreateForwardToCustomerInvoice_Cannot_resolve_forward_to_customer {
            get {
                return ResourceManager.GetString("DigitalInboxImportAction_CreateForwardToCustomerInvoice_Cannot_resolve_forward_to_customer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Receivable internal transfer.
        /// </summary>
        public static string InternalStockTransferLineSpecification {
            get {
                return ResourceManager.GetString("InternalStockTransferLineSpecification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} - {1}.
        /// </summary>
        public static string InternalTransferInvoceDatePeriode {
            get {
                return ResourceManager.GetString("InternalTransferInvoceDatePeriode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid username or password.
        /// </summary>
        public static string InvalidCredentials {
            get {
                return ResourceManager.GetString("InvalidCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Organization Unit.
        /// </summary>
        public static string InvalidOU {
            get {
                return ResourceManager.GetString("InvalidOU", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot create item since product is unknown (({0})).
        /// </summary>
        public static string InvoiceFactory_ResolveProduct_Cannot_create_item_since_product_is_unknown {
            get {
                return ResourceManager.GetString("InvoiceFactory_ResolveProduct_Cannot_create_item_since_product_is_unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to erp_invoice_version.
        /// </summary>
        public static string InvoiceKey {
            get {
                return ResourceManager.GetString("InvoiceKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string IsNew {
            get {
                return ResourceManager.GetString("IsNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Negativ discount not supported in Sapera..
        /// </summary>
        public static string NegativDiscountNotSupported {
            get {
                return ResourceManager.GetString("NegativDiscountNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supplier for email (supplierEmail) not found – moved to manual processing..
        /// </summary>
        public static string SupplierNotFoundMovedToManualProcessing {
            get {
                return ResourceManager.GetString("SupplierNotFoundMovedToManualProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate supplier invoice – moved to manual processing..
        /// </summary>
        public static string DuplicateSupplierInvoiceMovedToManual {
            get {
                return ResourceManager.GetString("DuplicateSupplierInvoiceMovedToManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No importable invoice (no punch-out, in daytime or size &lt;= (size) KB) – moved to manual processing..
        /// </summary>
        public static string NonBookableDocumentMovedToManual {
            get {
                return ResourceManager.GetString("NonBookableDocumentMovedToManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identifier format is not configured – it will not be saved. Define it at Setup → Action parameters..
        /// </summary>
        public static string IdentifierFormatMisconfigured {
            get {
                return ResourceManager.GetString("IdentifierFormatMisconfigured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currency not found in Sapera.
        /// </summary>
        public static string CurrencyNotRegistered {
            get {
                return ResourceManager.GetString("CurrencyNotRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No exchange rate defined. Currency: (name), date: (date), rate: (rate)
        ///            Saved moved to manual processing. Please enter exchange rate.
        ///            * Navigate to Configuration → Currency
        ///            * On tabpage Exchange Rates (table: (tableid)):
        ///              (a) Select default OU, or (b) change account OU.
        ///            * Click Refresh (default OU) or New (other OU) to add the missed exchange rate..
        /// </summary>
        public static string NoExchangeRateDefined {
            get {
                return ResourceManager.GetString("NoExchangeRateDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supplier document attached to supplier.
        /// </summary>
        public static string SupplierDocumentAttachedToSupplier {
            get {
                return ResourceManager.GetString("SupplierDocumentAttachedToSupplier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supplier document saved – moved to manual processing..
        /// </summary>
        public static string SupplierDocumentSavedMovedToManual {
            get {
                return ResourceManager.GetString("SupplierDocumentSavedMovedToManual", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supplier Document.
        /// </summary>
        public static string SupplierDocumentAttachmentTypeDisplayName {
            get {
                return ResourceManager.GetString("SupplierDocumentAttachmentTypeDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reminder – Supplier Document.
        /// </summary>
        public static string AttachmentTitleReminder {
            get {
                return ResourceManager.GetString("AttachmentTitleReminder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Statement – Supplier Document.
        /// </summary>
        public static string AttachmentTitleStatement {
            get {
                return ResourceManager.GetString("AttachmentTitleStatement", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sender name not similar to supplier name – moved to manual processing..
        /// </summary>
        public static string SenderNameNoMatchMovedToManualProcessing {
            get {
                return ResourceManager.GetString("SenderNameNoMatchMovedToManualProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sender name not similar to supplier name, however documents must be imported (due to settings) – left in automatic processing..
        /// </summary>
        public static string SenderNameNoMatchLeftInAutomaticProcessing {
            get {
                return ResourceManager.GetString("SenderNameNoMatchLeftInAutomaticProcessing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot create item dueto unknown product (({0})).
        /// </summary>
        public static string PurchaseInvoiceFactory_ResolveProduct_Cannot_create_item_dueto_unknown_product {
            get {
                return ResourceManager.GetString("PurchaseInvoiceFactory_ResolveProduct_Cannot_create_item_dueto_unknown_product", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to erp_purchase_invoice_version.
        /// </summary>
        public static string PurchaseInvoiceKey {
            get {
                return ResourceManager.GetString("PurchaseInvoiceKey", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to from: (Value).
        /// </summary>
        public static string SetupTabFromValue {
            get {
                return ResourceManager.GetString("SetupTabFromValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to till: (Value).
        /// </summary>
        public static string SetupTabToValue {
            get {
                return ResourceManager.GetString("SetupTabToValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Errors.
        /// </summary>
        public static string SummaryErrorCount {
            get {
                return ResourceManager.GetString("SummaryErrorCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modified.
        /// </summary>
        public static string SummaryModifiedCount {
            get {
                return ResourceManager.GetString("SummaryModifiedCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string SummaryNewCount {
            get {
                return ResourceManager.GetString("SummaryNewCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skipped.
        /// </summary>
        public static string SummarySkippedCount {
            get {
                return ResourceManager.GetString("SummarySkippedCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Source file.
        /// </summary>
        public static string SummarySourceFile {
            get {
                return ResourceManager.GetString("SummarySourceFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        public static string SummaryTotalCount {
            get {
                return ResourceManager.GetString("SummaryTotalCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unchanged.
        /// </summary>
        public static string SummaryUnchangedCount {
            get {
                return ResourceManager.GetString("SummaryUnchangedCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warnings.
        /// </summary>
        public static string SummaryWarningCount {
            get {
                return ResourceManager.GetString("SummaryWarningCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Users.
        /// </summary>
        public static string Users {
            get {
                return ResourceManager.GetString("Users", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loading job list....
        /// </summary>
        public static string StatusLoadingJobList {
            get {
                return ResourceManager.GetString("StatusLoadingJobList", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loading job list - done....
        /// </summary>
        public static string StatusLoadingJobListDone {
            get {
                return ResourceManager.GetString("StatusLoadingJobListDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Step done.
        /// </summary>
        public static string StatusStepDone {
            get {
                return ResourceManager.GetString("StatusStepDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error ocurred.
        /// </summary>
        public static string StatusErrorOccurred {
            get {
                return ResourceManager.GetString("StatusErrorOccurred", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Script applied.
        /// </summary>
        public static string StatusScriptApplied {
            get {
                return ResourceManager.GetString("StatusScriptApplied", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating instance....
        /// </summary>
        public static string StatusCreateInstance {
            get {
                return ResourceManager.GetString("StatusCreateInstance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Instance created.
        /// </summary>
        public static string StatusCreateInstanceDone {
            get {
                return ResourceManager.GetString("StatusCreateInstanceDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initializing static fields....
        /// </summary>
        public static string StatusInitStatic {
            get {
                return ResourceManager.GetString("StatusInitStatic", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Static fields initialized.
        /// </summary>
        public static string StatusInitStaticDone {
            get {
                return ResourceManager.GetString("StatusInitStaticDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching schema....
        /// </summary>
        public static string StatusFetchingSchema {
            get {
                return ResourceManager.GetString("StatusFetchingSchema", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching schema done.
        /// </summary>
        public static string StatusFetchingSchemaDone {
            get {
                return ResourceManager.GetString("StatusFetchingSchemaDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching schema, object does not exist in destination..
        /// </summary>
        public static string StatusFetchingSchemaFailed {
            get {
                return ResourceManager.GetString("StatusFetchingSchemaFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching data done.
        /// </summary>
        public static string StatusFetchingDataDone {
            get {
                return ResourceManager.GetString("StatusFetchingDataDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Completed.
        /// </summary>
        public static string StatusCompleted {
            get {
                return ResourceManager.GetString("StatusCompleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connecting SFTP....
        /// </summary>
        public static string StatusSftpConnecting {
            get {
                return ResourceManager.GetString("StatusSftpConnecting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string StatusConnected {
            get {
                return ResourceManager.GetString("StatusConnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connected..
        /// </summary>
        public static string StatusConnectedDot {
            get {
                return ResourceManager.GetString("StatusConnectedDot", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Uploading file....
        /// </summary>
        public static string StatusUploadingFile {
            get {
                return ResourceManager.GetString("StatusUploadingFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching identifiers....
        /// </summary>
        public static string StatusFetchingIdentifiers {
            get {
                return ResourceManager.GetString("StatusFetchingIdentifiers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching supplier information.
        /// </summary>
        public static string StatusFetchingSupplierInfo {
            get {
                return ResourceManager.GetString("StatusFetchingSupplierInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching supplier information....
        /// </summary>
        public static string StatusFetchingSupplierInfoEllipsis {
            get {
                return ResourceManager.GetString("StatusFetchingSupplierInfoEllipsis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connecting to SharePoint....
        /// </summary>
        public static string StatusSharePointConnecting {
            get {
                return ResourceManager.GetString("StatusSharePointConnecting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Caching documents cursor.
        /// </summary>
        public static string StatusCachingDocsCursor {
            get {
                return ResourceManager.GetString("StatusCachingDocsCursor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Caching documents cursor..
        /// </summary>
        public static string StatusCachingDocsCursorDot {
            get {
                return ResourceManager.GetString("StatusCachingDocsCursorDot", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Caching invoice information.
        /// </summary>
        public static string StatusCachingInvoiceInfo {
            get {
                return ResourceManager.GetString("StatusCachingInvoiceInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Downloading file ....
        /// </summary>
        public static string StatusDownloadingFile {
            get {
                return ResourceManager.GetString("StatusDownloadingFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thread (name) with job id (id) did not respond within (timeout) millisek. It was aborted!.
        /// </summary>
        public static string ErrStaTimeout {
            get {
                return ResourceManager.GetString("ErrStaTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Duplicate mapping to column (name).
        /// </summary>
        public static string ErrDuplicateMapping {
            get {
                return ResourceManager.GetString("ErrDuplicateMapping", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not load settings of job data: (jobData).
        /// </summary>
        public static string ErrCouldNotLoadSettings {
            get {
                return ResourceManager.GetString("ErrCouldNotLoadSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ParamOverwrite – file (path) does not exist. The action will be skipped..
        /// </summary>
        public static string ErrParamOverwriteFileMissing {
            get {
                return ResourceManager.GetString("ErrParamOverwriteFileMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error occurred while updating UI-field: (formula).
        /// </summary>
        public static string ErrUpdatingUiField {
            get {
                return ResourceManager.GetString("ErrUpdatingUiField", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Line with columnvalue: (value) was ignored because no fields are mapped..
        /// </summary>
        public static string ErrIgnoringUnmappedColumn {
            get {
                return ResourceManager.GetString("ErrIgnoringUnmappedColumn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot find row defined by filter: (filter).
        /// </summary>
        public static string ErrCannotFindRow {
            get {
                return ResourceManager.GetString("ErrCannotFindRow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product instance remark not supported in this syncer..
        /// </summary>
        public static string WarnProductInstanceRemarkNotSupported {
            get {
                return ResourceManager.GetString("WarnProductInstanceRemarkNotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The service organizational unit of the product instance could not be found..
        /// </summary>
        public static string WarnProductInstanceServiceOrgUnitNotFound {
            get {
                return ResourceManager.GetString("WarnProductInstanceServiceOrgUnitNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The service organizational unit responsible of the product instance could not be found..
        /// </summary>
        public static string WarnProductInstanceUserNotFound {
            get {
                return ResourceManager.GetString("WarnProductInstanceUserNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mapped column specified, but column does not exist in file: (name).
        /// </summary>
        public static string WarnMappedColumnMissing {
            get {
                return ResourceManager.GetString("WarnMappedColumnMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Role not specified..
        /// </summary>
        public static string ErrRoleEmpty {
            get {
                return ResourceManager.GetString("ErrRoleEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mirrorPO (internalNumber) already exists in Sapera (percentage covenant)..
        /// </summary>
        public static string ErrMirrorPo {
            get {
                return ResourceManager.GetString("ErrMirrorPo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File (name).
        /// </summary>
        public static string ErrFile {
            get {
                return ResourceManager.GetString("ErrFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could no delete file: (path).
        /// </summary>
        public static string ErrCouldNotDeleteFile {
            get {
                return ResourceManager.GetString("ErrCouldNotDeleteFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exception during update of cost price.
        /// </summary>
        public static string ErrUpdateCostPrice {
            get {
                return ResourceManager.GetString("ErrUpdateCostPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document already cached. Existing doc: (filename). New doc: (filename).
        /// </summary>
        public static string WarnDocAlreadyCached {
            get {
                return ResourceManager.GetString("WarnDocAlreadyCached", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invoice already cached. Existing invoice: (invoiceRow). New invoice: (invoice).
        /// </summary>
        public static string WarnInvoiceAlreadyCached {
            get {
                return ResourceManager.GetString("WarnInvoiceAlreadyCached", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error occurred while trying to apply script.
        /// </summary>
        public static string ErrApplyScript {
            get {
                return ResourceManager.GetString("ErrApplyScript", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SQL statement.
        /// </summary>
        public static string ErrSqlStatement {
            get {
                return ResourceManager.GetString("ErrSqlStatement", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Query failed with command: (command).
        /// </summary>
        public static string ErrQueryFailed {
            get {
                return ResourceManager.GetString("ErrQueryFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You must install "Microsoft OLEDB Driver for SQL Server" in order to support the combination SQL Server and OLEDB..
        /// </summary>
        public static string ErrOleDbNotAvailable {
            get {
                return ResourceManager.GetString("ErrOleDbNotAvailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find following customers (values). The file were not uploaded and you need to correct the data file..
        /// </summary>
        public static string WarnUnknownCustomerIds {
            get {
                return ResourceManager.GetString("WarnUnknownCustomerIds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find following products (values). The file were not uploaded and you need to correct the data file..
        /// </summary>
        public static string WarnUnknownProductIds {
            get {
                return ResourceManager.GetString("WarnUnknownProductIds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find following debtor categories (values). The file were not uploaded and you need to correct the data file..
        /// </summary>
        public static string WarnUnknownDebtorCategories {
            get {
                return ResourceManager.GetString("WarnUnknownDebtorCategories", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search tag does not exist in sapera: (tag). Product will not be saved..
        /// </summary>
        public static string WarnUnknownSearchTags {
            get {
                return ResourceManager.GetString("WarnUnknownSearchTags", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find following product details (values). The file were not uploaded and you need to correct the data file..
        /// </summary>
        public static string WarnUnknownProductCategories {
            get {
                return ResourceManager.GetString("WarnUnknownProductCategories", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot fetch other payer for customer: (value).
        /// </summary>
        public static string WarnCannotFetchOtherPayer {
            get {
                return ResourceManager.GetString("WarnCannotFetchOtherPayer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot fetch payment term: (value).
        /// </summary>
        public static string WarnCannotFetchPaymentTerm {
            get {
                return ResourceManager.GetString("WarnCannotFetchPaymentTerm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot fetch customer: (value).
        /// </summary>
        public static string WarnCannotFetchCustomer {
            get {
                return ResourceManager.GetString("WarnCannotFetchCustomer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Draft entries will not receive the ERP payment identifier..
        /// </summary>
        public static string InfoPaymentIdentifierSkippedForDrafts {
            get {
                return ResourceManager.GetString("InfoPaymentIdentifierSkippedForDrafts", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot fetch supplier: (value).
        /// </summary>
        public static string WarnCannotFetchSupplier {
            get {
                return ResourceManager.GetString("WarnCannotFetchSupplier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find currency with code: (value).
        /// </summary>
        public static string WarnCurrencyCodeNotFound {
            get {
                return ResourceManager.GetString("WarnCurrencyCodeNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot fetch related product products: (value).
        /// </summary>
        public static string WarnCannotFetchRelatedProductInstances {
            get {
                return ResourceManager.GetString("WarnCannotFetchRelatedProductInstances", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search tag not found: (id).
        /// </summary>
        public static string WarnSearchTagNotFound {
            get {
                return ResourceManager.GetString("WarnSearchTagNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cost price is negative.
        /// </summary>
        public static string WarnCostPriceNegative {
            get {
                return ResourceManager.GetString("WarnCostPriceNegative", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skipping sales-order state: (state).
        /// </summary>
        public static string WarnSkippingSalesOrderState {
            get {
                return ResourceManager.GetString("WarnSkippingSalesOrderState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot add item to (number) since quantity and price was provided but no product (internalId: (id)) was found..
        /// </summary>
        public static string ErrItemLineWithoutProduct {
            get {
                return ResourceManager.GetString("ErrItemLineWithoutProduct", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product (id) not found..
        /// </summary>
        public static string ErrProductNotFound {
            get {
                return ResourceManager.GetString("ErrProductNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invoice identifier and internal number is missing..
        /// </summary>
        public static string ErrInvoiceIdentifierMissing {
            get {
                return ResourceManager.GetString("ErrInvoiceIdentifierMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot find order type with name: (value).
        /// </summary>
        public static string WarnSalesOrderTypeNotFound {
            get {
                return ResourceManager.GetString("WarnSalesOrderTypeNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot fetch parent sales-order: (value).
        /// </summary>
        public static string WarnCannotFetchParentSalesOrder {
            get {
                return ResourceManager.GetString("WarnCannotFetchParentSalesOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group not found with name: (value).
        /// </summary>
        public static string WarnGroupNotFound {
            get {
                return ResourceManager.GetString("WarnGroupNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OrgUnit not found with name: (value).
        /// </summary>
        public static string WarnOrgUnitNotFound {
            get {
                return ResourceManager.GetString("WarnOrgUnitNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot import product: (id) since supplier specified but not allowed. Sapera not configured to handle each org.Unit as supplier.
        /// </summary>
        public static string WarnSkippedSupplier {
            get {
                return ResourceManager.GetString("WarnSkippedSupplier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product not matching since more than one exists with same supplier product number.
        /// </summary>
        public static string ErrAmbiguousSupplierProductNumber {
            get {
                return ResourceManager.GetString("ErrAmbiguousSupplierProductNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sales price is less than cost price.
        /// </summary>
        public static string WarnSalesPriceLessThanCost {
            get {
                return ResourceManager.GetString("WarnSalesPriceLessThanCost", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot merge product with id: (id).
        /// </summary>
        public static string ErrCouldNotMergeProduct {
            get {
                return ResourceManager.GetString("ErrCouldNotMergeProduct", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product with number id is same as Product with number id. Cannot merge..
        /// </summary>
        public static string WarnMergeSameProduct {
            get {
                return ResourceManager.GetString("WarnMergeSameProduct", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sapera: Cannot find product which is being merged..
        /// </summary>
        public static string WarnMergeFailed {
            get {
                return ResourceManager.GetString("WarnMergeFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initializing......
        /// </summary>
        public static string StatusInitDone {
            get {
                return ResourceManager.GetString("StatusInitDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Id/Number.
        /// </summary>
        public static string Field_Identifier {
            get {
                return ResourceManager.GetString("Field_Identifier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variant Id/Number.
        /// </summary>
        public static string Field_VariantIdentifier {
            get {
                return ResourceManager.GetString("Field_VariantIdentifier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Display name.
        /// </summary>
        public static string Field_DisplayName {
            get {
                return ResourceManager.GetString("Field_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variant display name.
        /// </summary>
        public static string Field_VariantDisplayName {
            get {
                return ResourceManager.GetString("Field_VariantDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Field_Description {
            get {
                return ResourceManager.GetString("Field_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Barcode.
        /// </summary>
        public static string Field_BarCode {
            get {
                return ResourceManager.GetString("Field_BarCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Barcode 2.
        /// </summary>
        public static string Field_BarCode2 {
            get {
                return ResourceManager.GetString("Field_BarCode2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Barcode 3.
        /// </summary>
        public static string Field_BarCode3 {
            get {
                return ResourceManager.GetString("Field_BarCode3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EAN.
        /// </summary>
        public static string Field_Ean {
            get {
                return ResourceManager.GetString("Field_Ean", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cost price.
        /// </summary>
        public static string Field_CostPrice {
            get {
                return ResourceManager.GetString("Field_CostPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sales price.
        /// </summary>
        public static string Field_SalesPrice {
            get {
                return ResourceManager.GetString("Field_SalesPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variant cost price.
        /// </summary>
        public static string Field_VariantCostPrice {
            get {
                return ResourceManager.GetString("Field_VariantCostPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variant sales price.
        /// </summary>
        public static string Field_VariantSalesPrice {
            get {
                return ResourceManager.GetString("Field_VariantSalesPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Category identifier.
        /// </summary>
        public static string Field_CategoryIdentifier {
            get {
                return ResourceManager.GetString("Field_CategoryIdentifier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Category name.
        /// </summary>
        public static string Field_CategoryName {
            get {
                return ResourceManager.GetString("Field_CategoryName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supplier.
        /// </summary>
        public static string Field_Supplier {
            get {
                return ResourceManager.GetString("Field_Supplier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supplier Id/Number.
        /// </summary>
        public static string Field_SupplierIdentifier {
            get {
                return ResourceManager.GetString("Field_SupplierIdentifier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supplier product number.
        /// </summary>
        public static string Field_SupplierProductIdentifier {
            get {
                return ResourceManager.GetString("Field_SupplierProductIdentifier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supplier cost.
        /// </summary>
        public static string Field_SupplierCostPrice {
            get {
                return ResourceManager.GetString("Field_SupplierCostPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  Manufactor identifier.
        /// </summary>
        public static string Field_ManufactorIdentifier {
            get {
                return ResourceManager.GetString("Field_ManufactorIdentifier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string Field_Location {
            get {
                return ResourceManager.GetString("Field_Location", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stock count.
        /// </summary>
        public static string Field_StockCount {
            get {
                return ResourceManager.GetString("Field_StockCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stock date.
        /// </summary>
        public static string Field_StockDate {
            get {
                return ResourceManager.GetString("Field_StockDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manage stock.
        /// </summary>
        public static string Field_ManageStock {
            get {
                return ResourceManager.GetString("Field_ManageStock", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Weight in grams.
        /// </summary>
        public static string Field_WeightInGrams {
            get {
                return ResourceManager.GetString("Field_WeightInGrams", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        public static string Field_Width {
            get {
                return ResourceManager.GetString("Field_Width", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string Field_Length {
            get {
                return ResourceManager.GetString("Field_Length", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Height.
        /// </summary>
        public static string Field_Height {
            get {
                return ResourceManager.GetString("Field_Height", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        public static string Field_IsEnabled {
            get {
                return ResourceManager.GetString("Field_IsEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phased out.
        /// </summary>
        public static string Field_IsPhasedOut {
            get {
                return ResourceManager.GetString("Field_IsPhasedOut", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Kind of product.
        /// </summary>
        public static string Field_ProductKind {
            get {
                return ResourceManager.GetString("Field_ProductKind", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  Search Tag.
        /// </summary>
        public static string Field_SearchTag {
            get {
                return ResourceManager.GetString("Field_SearchTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Display name (web).
        /// </summary>
        public static string Field_WebDisplayName {
            get {
                return ResourceManager.GetString("Field_WebDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Short description (web).
        /// </summary>
        public static string Field_WebShortDescription {
            get {
                return ResourceManager.GetString("Field_WebShortDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Long description (web).
        /// </summary>
        public static string Field_WebLongDescription {
            get {
                return ResourceManager.GetString("Field_WebLongDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Primary image url.
        /// </summary>
        public static string Field_PrimaryImageUrl {
            get {
                return ResourceManager.GetString("Field_PrimaryImageUrl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Image description (web).
        /// </summary>
        public static string Field_PrimaryImageDescription {
            get {
                return ResourceManager.GetString("Field_PrimaryImageDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minimum quantity.
        /// </summary>
        public static string Field_MinQuantity {
            get {
                return ResourceManager.GetString("Field_MinQuantity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Maximum quantity.
        /// </summary>
        public static string Field_MaxQuantity {
            get {
                return ResourceManager.GetString("Field_MaxQuantity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sales account.
        /// </summary>
        public static string Field_SalesAccountNo {
            get {
                return ResourceManager.GetString("Field_SalesAccountNo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase account.
        /// </summary>
        public static string Field_CostOfSalesAccountNo {
            get {
                return ResourceManager.GetString("Field_CostOfSalesAccountNo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (0.0) sec(p).
        /// </summary>
        public static string FetchTimingFormat {
            get {
                return ResourceManager.GetString("FetchTimingFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (0.0) sec(p).
        /// </summary>
        public static string FetchTimingEmptyFormat {
            get {
                return ResourceManager.GetString("FetchTimingEmptyFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remaining time: (0:00).
        /// </summary>
        public static string FetchRemainingFormat {
            get {
                return ResourceManager.GetString("FetchRemainingFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New, Saved.
        /// </summary>
        public static string ModInfoNew {
            get {
                return ResourceManager.GetString("ModInfoNew", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modified, Saved.
        /// </summary>
        public static string ModInfoModified {
            get {
                return ResourceManager.GetString("ModInfoModified", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skipped.
        /// </summary>
        public static string ModInfoSkipped {
            get {
                return ResourceManager.GetString("ModInfoSkipped", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unchanged.
        /// </summary>
        public static string ModInfoUnchanged {
            get {
                return ResourceManager.GetString("ModInfoUnchanged", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New:  .
        /// </summary>
        public static string ModInfoNewRowPrefix {
            get {
                return ResourceManager.GetString("ModInfoNewRowPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching destination identifiers....
        /// </summary>
        public static string StatusFetchingDestinationIdentifiers {
            get {
                return ResourceManager.GetString("StatusFetchingDestinationIdentifiers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching destination identifiers done.
        /// </summary>
        public static string StatusFetchingDestinationIdentifiersDone {
            get {
                return ResourceManager.GetString("StatusFetchingDestinationIdentifiersDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching (n) existing entries.
        /// </summary>
        public static string StatusFetchingExistingAppendicesFormat {
            get {
                return ResourceManager.GetString("StatusFetchingExistingAppendicesFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching (n) existing lines.
        /// </summary>
        public static string StatusFetchingExistingLinesFormat {
            get {
                return ResourceManager.GetString("StatusFetchingExistingLinesFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deleting entries (n) along with their lines....
        /// </summary>
        public static string StatusDeletingEntries {
            get {
                return ResourceManager.GetString("StatusDeletingEntries", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Persisting update entries.
        /// </summary>
        public static string StatusPersistingUpdateEntries {
            get {
                return ResourceManager.GetString("StatusPersistingUpdateEntries", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Persisting update entries....
        /// </summary>
        public static string StatusPersistingUpdateEntriesEllipsis {
            get {
                return ResourceManager.GetString("StatusPersistingUpdateEntriesEllipsis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Saving new entries.
        /// </summary>
        public static string StatusSavingNewEntries {
            get {
                return ResourceManager.GetString("StatusSavingNewEntries", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Saving new entries....
        /// </summary>
        public static string StatusSavingNewEntriesEllipsis {
            get {
                return ResourceManager.GetString("StatusSavingNewEntriesEllipsis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating demo payments.
        /// </summary>
        public static string StatusCreatingDemoPayments {
            get {
                return ResourceManager.GetString("StatusCreatingDemoPayments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating customer payments.
        /// </summary>
        public static string StatusCreatingCustomerPayments {
            get {
                return ResourceManager.GetString("StatusCreatingCustomerPayments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating supplier payments.
        /// </summary>
        public static string StatusCreatingSupplierPayments {
            get {
                return ResourceManager.GetString("StatusCreatingSupplierPayments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating demo sales invoices for customer (name).
        /// </summary>
        public static string StatusCreatingDemoSalesInvoices {
            get {
                return ResourceManager.GetString("StatusCreatingDemoSalesInvoices", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating demo sales invoices for customer (name) (current row in sales order view: current).
        /// </summary>
        public static string StatusCreatingDemoSalesInvoicesProgress {
            get {
                return ResourceManager.GetString("StatusCreatingDemoSalesInvoicesProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Running move_negative_stock.sql.
        /// </summary>
        public static string StatusMoveNegativeStockDone {
            get {
                return ResourceManager.GetString("StatusMoveNegativeStockDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skipped because switch is not enabled (name).
        /// </summary>
        public static string StatusStepSkippedNotEnabled {
            get {
                return ResourceManager.GetString("StatusStepSkippedNotEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change Standard Number Series.
        /// </summary>
        public static string ActionChangeStandardNumberSeries {
            get {
                return ResourceManager.GetString("ActionChangeStandardNumberSeries", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to leave blank for an unbounded range.
        /// </summary>
        public static string LabelNumberSeriesNoEndNumber {
            get {
                return ResourceManager.GetString("LabelNumberSeriesNoEndNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to set System Name.
        /// </summary>
        public static string ErrNumberSeriesSystemNameRequired {
            get {
                return ResourceManager.GetString("ErrNumberSeriesSystemNameRequired", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to no standard number series named: (value).
        /// </summary>
        public static string ErrNumberSeriesNotFound {
            get {
                return ResourceManager.GetString("ErrNumberSeriesNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to can not update series flagged as inherited from parent.
        /// </summary>
        public static string ErrNumberSeriesInheritedLevel {
            get {
                return ResourceManager.GetString("ErrNumberSeriesInheritedLevel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to end number can not be before Start number.
        /// </summary>
        public static string ErrNumberSeriesEndBeforeStart {
            get {
                return ResourceManager.GetString("ErrNumberSeriesEndBeforeStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to current number can not be outside range.
        /// </summary>
        public static string ErrNumberSeriesCurrentOutsideRange {
            get {
                return ResourceManager.GetString("ErrNumberSeriesCurrentOutsideRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to current number needs an End number (the reset bound).
        /// </summary>
        public static string ErrNumberSeriesCurrentNeedsEndNumber {
            get {
                return ResourceManager.GetString("ErrNumberSeriesCurrentNeedsEndNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to current number can not be set to the number that would make the next one reset (backup to Sapera first).
        /// </summary>
        public static string ErrNumberSeriesCurrentWouldReset {
            get {
                return ResourceManager.GetString("ErrNumberSeriesCurrentWouldReset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to numeric number series parameter is not a number (name value).
        /// </summary>
        public static string ErrNumberSeriesParameterNotANumber {
            get {
                return ResourceManager.GetString("ErrNumberSeriesParameterNotANumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to nothing Requested.
        /// </summary>
        public static string StatusNumberSeriesNothingRequested {
            get {
                return ResourceManager.GetString("StatusNumberSeriesNothingRequested", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is Before: .
        /// </summary>
        public static string StatusNumberSeriesBefore {
            get {
                return ResourceManager.GetString("StatusNumberSeriesBefore", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is After: .
        /// </summary>
        public static string StatusNumberSeriesAfter {
            get {
                return ResourceManager.GetString("StatusNumberSeriesAfter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current number assigned next (driven onto the last value before the reset bound).
        /// </summary>
        public static string StatusNumberSeriesCurrentHop {
            get {
                return ResourceManager.GetString("StatusNumberSeriesCurrentHop", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current number will be overwritten again by the next assignment - back up your Sapera database to make this setting persistent.
        /// </summary>
        public static string StatusNumberSeriesCurrentWillReset {
            get {
                return ResourceManager.GetString("StatusNumberSeriesCurrentWillReset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product nr. (nr) have been skipped since the cost price is 0.00.
        /// </summary>
        public static string WarnZeroCostPriceSkipped {
            get {
                return ResourceManager.GetString("WarnZeroCostPriceSkipped", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string LabelEBikeAllCustomers {
            get {
                return ResourceManager.GetString("LabelEBikeAllCustomers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Customer has no CustomerSupplierNumber (E-Bike Customer Number) – the report is skipped..
        /// </summary>
        public static string LabelEBikeNoCustomerNumber {
            get {
                return ResourceManager.GetString("LabelEBikeNoCustomerNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (further pages will follow).
        /// </summary>
        public static string LabelEBikeMorePagesFollow {
            get {
                return ResourceManager.GetString("LabelEBikeMorePagesFollow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fetching products with current data from Sapera....
        /// </summary>
        public static string StatusEBikeExportFetching {
            get {
                return ResourceManager.GetString("StatusEBikeExportFetching", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sending page (n) (ids) up to (cursor).
        /// </summary>
        public static string StatusEBikeExportPage {
            get {
                return ResourceManager.GetString("StatusEBikeExportPage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export done (n same-as-previous pages re-sent harmlessly) – last product id sent: (cursor)..
        /// </summary>
        public static string StatusEBikeExportDone {
            get {
                return ResourceManager.GetString("StatusEBikeExportDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reporting up to 7 days back from last sell out (today as fallback)..
        /// </summary>
        public static string LabelEBikeSellOutFromLastDay {
            get {
                return ResourceManager.GetString("LabelEBikeSellOutFromLastDay", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Refused entries are ignored – re-run the export to send them again (a duplicate is rejected by E-Bike)..
        /// </summary>
        public static string LabelEBikeSellOutReRun {
            get {
                return ResourceManager.GetString("LabelEBikeSellOutReRun", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clear SellOutFromEntityId and run the job again to re-report these days – the sender keeps the entries deduplicated (each entry is reported only once)..
        /// </summary>
        public static string LabelEBikeSellOutReRunNow {
            get {
                return ResourceManager.GetString("LabelEBikeSellOutReRunNow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resumed after stock history entry (id) (clear to start over).
        /// </summary>
        public static string LabelEBikeSellOutFromEntityId {
            get {
                return ResourceManager.GetString("LabelEBikeSellOutFromEntityId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gathering movements since (date) (cursor).
        /// </summary>
        public static string StatusEBikeSellOutStart {
            get {
                return ResourceManager.GetString("StatusEBikeSellOutStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No E-Bike sales to report..
        /// </summary>
        public static string StatusEBikeSellOutNothingToReport {
            get {
                return ResourceManager.GetString("StatusEBikeSellOutNothingToReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (n) sell out entries found.
        /// </summary>
        public static string StatusEBikeSellOutEntriesFound {
            get {
                return ResourceManager.GetString("StatusEBikeSellOutEntriesFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reporting done – last stock history entry id reported: (cursor).
        /// </summary>
        public static string StatusEBikeSellOutDone {
            get {
                return ResourceManager.GetString("StatusEBikeSellOutDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nothing on stock.
        /// </summary>
        public static string StatusEBikeStockNothingOnStock {
            get {
                return ResourceManager.GetString("StatusEBikeStockNothingOnStock", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gathering stock per product (i of n)....
        /// </summary>
        public static string StatusEBikeStockStart {
            get {
                return ResourceManager.GetString("StatusEBikeStockStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reporting done.
        /// </summary>
        public static string StatusEBikeStockDone {
            get {
                return ResourceManager.GetString("StatusEBikeStockDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reported this run (supplierItemNumber &lt;qty&gt; [sapera product]):.
        /// </summary>
        public static string StatusEBikeStockReportedList {
            get {
                return ResourceManager.GetString("StatusEBikeStockReportedList", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skipped at the last run (supplierItemNumber &lt;qty&gt; [sapera product] reason):.
        /// </summary>
        public static string StatusEBikeStockSkippedList {
            get {
                return ResourceManager.GetString("StatusEBikeStockSkippedList", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed this run (supplierItemNumber &lt;qty&gt; [sapera product] reason):.
        /// </summary>
        public static string StatusEBikeStockFailedList {
            get {
                return ResourceManager.GetString("StatusEBikeStockFailedList", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to On stock but no supplier product number.
        /// </summary>
        public static string LabelEBikeStockVariantsWithoutSupplierNumber {
            get {
                return ResourceManager.GetString("LabelEBikeStockVariantsWithoutSupplierNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No stock-check source could be read – no report sent..
        /// </summary>
        public static string ErrEBikeStockAborted {
            get {
                return ResourceManager.GetString("ErrEBikeStockAborted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to E-Bike rejected a stock level line – aborting so the marker isn't advanced past it; the whole run will retry next schedule. Fix the rejected line (report further input on E-Bike’s service page).
        /// </summary>
        public static string ErrEBikeStockReportFailed {
            get {
                return ResourceManager.GetString("ErrEBikeStockReportFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your E-Bike refresh token is invalid or has expired – it has to be reentered above. Your E-Bike contact person issues it; no reports until it is fixed.
        /// </summary>
        public static string ErrEBikeStockRefreshTokenInvalid {
            get {
                return ResourceManager.GetString("ErrEBikeStockRefreshTokenInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Settlement period (startdate) – (enddate)..
        /// </summary>
        public static string StatusSettlementPeriod {
            get {
                return ResourceManager.GetString("StatusSettlementPeriod", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Settlement period from (startdate)..
        /// </summary>
        public static string StatusSettlementPeriodOpenEnded {
            get {
                return ResourceManager.GetString("StatusSettlementPeriodOpenEnded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No supplier organizational units – nothing to settle..
        /// </summary>
        public static string StatusSettlementNoSupplierOus {
            get {
                return ResourceManager.GetString("StatusSettlementNoSupplierOus", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading giftcards paid within the period....
        /// </summary>
        public static string StatusGiftCardSettlementReadingGiftCards {
            get {
                return ResourceManager.GetString("StatusGiftCardSettlementReadingGiftCards", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (n) giftcards paid in the period read..
        /// </summary>
        public static string StatusGiftCardSettlementGiftCardsRead {
            get {
                return ResourceManager.GetString("StatusGiftCardSettlementGiftCardsRead", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (n) eligible withdraws after the date range test.
        /// </summary>
        public static string StatusSettlementEligibleWithdraws {
            get {
                return ResourceManager.GetString("StatusSettlementEligibleWithdraws", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group: (invoicereceiver) – (subscriber).
        /// </summary>
        public static string StatusSettlementGroup {
            get {
                return ResourceManager.GetString("StatusSettlementGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invoice number shortened to the internal number: (reference).
        /// </summary>
        public static string StatusSettlementReferenceShortened {
            get {
                return ResourceManager.GetString("StatusSettlementReferenceShortened", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invoice created: (id) (key) total=(total).
        /// </summary>
        public static string StatusSettlementInvoiceCreated {
            get {
                return ResourceManager.GetString("StatusSettlementInvoiceCreated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invoice skipped since it already exists: (id) (key).
        /// </summary>
        public static string StatusSettlementInvoiceSkipped {
            get {
                return ResourceManager.GetString("StatusSettlementInvoiceSkipped", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase invoice created: (id) for supplier: (name), creditor: (creditor).
        /// </summary>
        public static string StatusSettlementPurchaseInvoiceCreated {
            get {
                return ResourceManager.GetString("StatusSettlementPurchaseInvoiceCreated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase invoice skipped since it already exists: (id) (key).
        /// </summary>
        public static string StatusSettlementPurchaseInvoiceSkipped {
            get {
                return ResourceManager.GetString("StatusSettlementPurchaseInvoiceSkipped", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Settlement completed – customer invoices: (customer), supplier invoices: (supplier), skipped: (skipped), no organizational unit: (noou), orphan giftcards: (orphan), source: (source), settlement OU: (settlementou), subscriber account: (subscriberAccount), invoice account: (invoiceAccount), no supplier organizational unit: (noSupplierOu), no supplier rate: (noSupplierRate), GrossTotal: (grossTotal).
        /// </summary>
        public static string StatusSettlementDone {
            get {
                return ResourceManager.GetString("StatusSettlementDone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The invoice number is longer than Sapera's 20-character source limit and shortening it would duplicate an existing one – upstream numbering error: (number)..
        /// </summary>
        public static string ErrSettlementReferenceTooLong {
            get {
                return ResourceManager.GetString("ErrSettlementReferenceTooLong", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase invoice skipped since the supplier organizational unit purchase invoice switch is disabled: (id).
        /// </summary>
        public static string StatusSettlementPurchaseInvoiceDisabled {
            get {
                return ResourceManager.GetString("StatusSettlementPurchaseInvoiceDisabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Refund coupon settlement.
        /// </summary>
        public static string ActionRefundCouponSettlement {
            get {
                return ResourceManager.GetString("ActionRefundCouponSettlement", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to rc_settlement_version.
        /// </summary>
        public static string RefundCouponSettlementInvoiceKey {
            get {
                return ResourceManager.GetString("RefundCouponSettlementInvoiceKey", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to rc_settlement_purchase_invoice.
        /// </summary>
        public static string RefundCouponSettlementPurchaseInvoiceKey {
            get {
                return ResourceManager.GetString("RefundCouponSettlementPurchaseInvoiceKey", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} - {1}.
        /// </summary>
        public static string RefundCouponSettlementInvoceDatePeriode {
            get {
                return ResourceManager.GetString("RefundCouponSettlementInvoceDatePeriode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Receivable refund coupons.
        /// </summary>
        public static string RefundCouponSettlementLineSpecification {
            get {
                return ResourceManager.GetString("RefundCouponSettlementLineSpecification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading refund coupons used within the period....
        /// </summary>
        public static string StatusRefundCouponSettlementReadingCoupons {
            get {
                return ResourceManager.GetString("StatusRefundCouponSettlementReadingCoupons", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (n) refund coupons used in the period read.
        /// </summary>
        public static string StatusRefundCouponSettlementCouponsRead {
            get {
                return ResourceManager.GetString("StatusRefundCouponSettlementCouponsRead", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The C# expression failed for the current row (is the named field/parameter part of the data stream?)..
        /// </summary>
        public static string CSharpExpressionFailed {
            get {
                return ResourceManager.GetString("CSharpExpressionFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Min/Max winter/season switch.
        /// </summary>
        public static string ActionMinMaxSeasonSwitch {
            get {
                return ResourceManager.GetString("ActionMinMaxSeasonSwitch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to set a value for (format) (winter or season) – source: (format).
        /// </summary>
        public static string ErrMinMaxSwitchMissingFormat {
            get {
                return ResourceManager.GetString("ErrMinMaxSwitchMissingFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to no changes (already at the target level, hold decided or nothing to apply).
        /// </summary>
        public static string StatusMinMaxSwitchNothing {
            get {
                return ResourceManager.GetString("StatusMinMaxSwitchNothing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (changed) products in scope – (switched) min/max switched, (held) held manually changed up – DK warehouse levels not taken over: (dk) (details).
        /// </summary>
        public static string StatusMinMaxSwitchDoneFormat {
            get {
                return ResourceManager.GetString("StatusMinMaxSwitchDoneFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to product no longer found: (id).
        /// </summary>
        public static string ErrMinMaxProductNotFound {
            get {
                return ResourceManager.GetString("ErrMinMaxProductNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set winter.
        /// </summary>
        public static string MinMaxSetWinter {
            get {
                return ResourceManager.GetString("MinMaxSetWinter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set season.
        /// </summary>
        public static string MinMaxSetSeason {
            get {
                return ResourceManager.GetString("MinMaxSetSeason", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Debtor categories: some of the categories (ids) does not belong to the admin organization unit (ouId)..
        /// </summary>
        public static string ErrDebtorCategoriesNotOwnFormat {
            get {
                return ResourceManager.GetString("ErrDebtorCategoriesNotOwnFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Debtor categories: (n) entries for organization unit (ou) (id)..
        /// </summary>
        public static string StatusDebtorCategoriesForUnitFormat {
            get {
                return ResourceManager.GetString("StatusDebtorCategoriesForUnitFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DiscountCode.
        /// </summary>
        public static string Field_DiscountCode {
            get {
                return ResourceManager.GetString("Field_DiscountCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sales price (excl. VAT).
        /// </summary>
        public static string Field_SalesPriceExclVat {
            get {
                return ResourceManager.GetString("Field_SalesPriceExclVat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Discount codes is now defined in the Web product information sheet, not in Rækkebeskrivelse 2 – edit codes there (every line needs a discount code).
        /// </summary>
        public static string WarnDiscountCodesOnlyInWeb {
            get {
                return ResourceManager.GetString("WarnDiscountCodesOnlyInWeb", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Supplier not specified (file column or the Web information sheet Applies to supplier). The supplier column is optional when one product supplier only, otherwise set the custom field Discount codes to this supplier in the job parameters..
        /// </summary>
        public static string WarnDiscountCodesNoSupplier {
            get {
                return ResourceManager.GetString("WarnDiscountCodesNoSupplier", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (rate) table is not found on Supplier or on the own organizational unit..
        /// </summary>
        public static string WarnDiscountCodesNoTable {
            get {
                return ResourceManager.GetString("WarnDiscountCodesNoTable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Discount code missing. Row skipped..
        /// </summary>
        public static string WarnDiscountCodeMissing {
            get {
                return ResourceManager.GetString("WarnDiscountCodeMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Discount code is not defined in the Web discount table. Row skipped..
        /// </summary>
        public static string WarnDiscountCodeUnknown {
            get {
                return ResourceManager.GetString("WarnDiscountCodeUnknown", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (supplierItemId) has a discount code but no supplier list price – no product type and group discount is applied..
        /// </summary>
        public static string WarnDiscountCodeNoListPrice {
            get {
                return ResourceManager.GetString("WarnDiscountCodeNoListPrice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (supplierItemId) has no vat rate and will not get a sales price..
        /// </summary>
        public static string WarnSalesPriceExclVatNoVatRate {
            get {
                return ResourceManager.GetString("WarnSalesPriceExclVatNoVatRate", resourceCulture);
            }
        }
    }
}
