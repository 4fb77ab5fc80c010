/*
 * Holds thirty-six string constants naming setup-assistant tools, each value its member name in
 * lower snake case. They hold no state, and as consts they are compiled into their callers. None
 * of the values repeats within this class or matches any import-assistant or source-database name,
 * so all three sets could share one lookup without a clash.
 */
namespace Qualara.SyncTool.Ai
{
    /// <summary>Canonical names for the setup-assistant tools.</summary>
    public static class SetupAssistantToolNames
    {
        /// <summary>
        /// The run_ names come first, ending with run_full_setup_check. They run one check each,
        /// except the full check, which the name places over all of them.
        /// </summary>
        public const string RunFinanceCheck = "run_finance_check";
        public const string GetFinanceCheckDetail = "get_finance_check_detail";
        public const string RunStoreCheck = "run_store_check";
        public const string RunUsersCheck = "run_users_check";
        public const string RunDigitalInboxCheck = "run_digital_inbox_check";
        public const string RunInternalTransferCheck = "run_internal_transfer_check";
        public const string RunFullSetupCheck = "run_full_setup_check";
        /// <summary>
        /// propose_template_fix and apply_template_fix form a pair by name, but nothing here makes
        /// applying depend on proposing first.
        /// </summary>
        public const string ProposeTemplateFix = "propose_template_fix";
        public const string ApplyTemplateFix = "apply_template_fix";
        public const string RunHealthCheck = "run_health_check";
        /// <summary>
        /// From here on, the set_, create_ and delete_ verbs mark names that change data. The class
        /// itself does not separate them from the run_ and get_ reads.
        /// </summary>
        public const string SetPaymentOptionAccounts = "set_payment_option_accounts";
        public const string SetVatTypeAccounts = "set_vat_type_accounts";
        public const string SetActorCategories = "set_actor_categories";
        public const string SetReminderSetup = "set_reminder_setup";
        public const string SetReminderDraft = "set_reminder_draft";
        public const string SetStockDraftAccounting = "set_stock_draft_accounting";
        public const string CreateStockTransferDrafts = "create_stock_transfer_drafts";
        public const string SetOwnIncomingTransferDrafts = "set_own_incoming_transfer_drafts";
        public const string CreateStockDraft = "create_stock_draft";
        public const string SetStockUnits = "set_stock_units";
        public const string SetCategoryAutoCostPrice = "set_category_auto_cost_price";
        public const string SetInstanceBaseProductStock = "set_instance_base_product_stock";
        public const string CreateWebshops = "create_webshops";
        public const string CreateSalesOrderTypes = "create_sales_order_types";
        public const string DeletePaymentTerms = "delete_payment_terms";
        public const string CreateProductField = "create_product_field";
        public const string SetActionCodes = "set_action_codes";
        public const string SetPurchaseInvoiceApproval = "set_purchase_invoice_approval";
        public const string SetTaskAssigneeHourProducts = "set_task_assignee_hour_products";
        public const string CreateUsers = "create_users";
        public const string SetCompanyPaymentInfo = "set_company_payment_info";
        /// <summary>
        /// The standard chart and mapping names pair a read (list_ or get_) with a set_ write. The
        /// dmr field mapping pair below follows the same pattern.
        /// </summary>
        public const string ListStandardChart = "list_standard_chart";
        public const string GetStandardMapping = "get_standard_mapping";
        public const string SetStandardAccounts = "set_standard_accounts";
        public const string GetDmrFieldMapping = "get_dmr_field_mapping";
        public const string SetDmrFieldMapping = "set_dmr_field_mapping";
    }
}
