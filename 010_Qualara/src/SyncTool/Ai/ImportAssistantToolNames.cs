/*
 * Holds seventy-six string constants, each naming one import-assistant tool. Each value is its
 * member name in lower snake case, so GetActiveStep becomes "get_active_step". No two values are
 * equal, so a string names exactly one tool. As consts, the values are copied into calling code at
 * compile time, so a changed value reaches only callers that are rebuilt. The class has no state
 * or methods, and the order of declaration carries no meaning.
 */
namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// Canonical names for the import-assistant tools.
    /// Declared here once so the tool set, the system prompt and the approval-prompt labels cannot drift apart.
    /// </summary>
    public static class ImportAssistantToolNames
    {
        /// <summary>
        /// The get_, list_ and read_ prefixes recur throughout. No constant carries any marker of
        /// whether its tool reads or changes data, so the string itself is all a caller has.
        /// </summary>
        public const string GetActiveStep = "get_active_step";
        public const string ListImportActions = "list_import_actions";
        public const string GetTargetSchema = "get_target_schema";
        public const string ReadSourceFile = "read_source_file";
        public const string ReadFolder = "read_folder";
        /// <summary>
        /// write_file is the first value here whose verb changes something rather than reads it.
        /// Like every other constant, it sits in the same flat list with nothing to set it apart.
        /// </summary>
        public const string WriteFile = "write_file";
        public const string AddIdColumn = "add_id_column";
        public const string PlanImportOrder = "plan_import_order";
        public const string ListJournals = "list_journals";
        public const string ListAccountGroups = "list_account_groups";
        public const string GetChartOfAccounts = "get_chart_of_accounts";
        public const string ValidateAccountGroups = "validate_account_groups";
        public const string GetDefaultActorAccounts = "get_default_actor_accounts";
        public const string ValidateReferences = "validate_references";
        /// <summary>
        /// The step names are propose, save, document, dry run and run. This class sets no order
        /// among them, so any sequence such as dry_run before run_step is kept outside these
        /// constants.
        /// </summary>
        public const string ProposeStep = "propose_step";
        public const string SaveDefinition = "save_definition";
        public const string DocumentSetup = "document_setup";
        public const string DryRun = "dry_run";
        public const string RunStep = "run_step";
        public const string CheckComparison = "check_comparison";
        public const string ListSaperaOnly = "list_sapera_only";
        public const string CopyCategoryAccounts = "copy_category_accounts";
        public const string TidySteps = "tidy_steps";
        public const string RemoveSteps = "remove_steps";
        public const string SetStepMappings = "set_step_mappings";
        /// <summary>
        /// These names concern checking and recording the finished conversion: its status,
        /// verification, a report, deviations and reconciliation.
        /// </summary>
        public const string ConversionStatus = "conversion_status";
        public const string VerifyImport = "verify_import";
        public const string CreateConversionReport = "create_conversion_report";
        public const string NoteDeviation = "note_deviation";
        public const string ReconcileWithReports = "reconcile_with_reports";
        public const string RecordReconciliation = "record_reconciliation";
        /// <summary>
        /// The year-level names use the financial_year stem and the draft-level ones use
        /// financial_draft. get_financial_years is the only plural form.
        /// </summary>
        public const string CreateFinancialDraft = "create_financial_draft";
        public const string CreateFinancialYear = "create_financial_year";
        public const string DeleteFinancialYear = "delete_financial_year";
        public const string BookFinancialDraft = "book_financial_draft";
        public const string MoveFinancialDraftEntries = "move_financial_draft_entries";
        public const string GetFinancialYears = "get_financial_years";
        public const string SetCurrentFinancialYear = "set_current_financial_year";
        public const string SetAccountsActorRequired = "set_accounts_actor_required";
        public const string SettleVat = "settle_vat";
        /// <summary>
        /// The stock draft names share the stock_draft stem, except the serial-number and
        /// stock-location settings that follow them.
        /// </summary>
        public const string BookStockDraft = "book_stock_draft";
        public const string ListStockDraftEntries = "list_stock_draft_entries";
        public const string RemoveStockDraftEntries = "remove_stock_draft_entries";
        public const string SetStockDraftEntrySerial = "set_stock_draft_entry_serial";
        public const string SetSerialNumberUniqueness = "set_serial_number_uniqueness";
        public const string SetForceDefaultStockLocation = "set_force_default_stock_location";
        public const string RenameProductInstanceSerial = "rename_product_instance_serial";
        /// <summary>
        /// A prefix match on "delete_" catches five values in this class: delete_financial_year,
        /// delete_financial_accounts, delete_creditor_categories, delete_debtor_categories and
        /// delete_survey_fields.
        /// </summary>
        public const string DeleteFinancialAccounts = "delete_financial_accounts";
        public const string DeleteCreditorCategories = "delete_creditor_categories";
        public const string DeleteDebtorCategories = "delete_debtor_categories";
        public const string SetFinancialSetupAccounts = "set_financial_setup_accounts";
        /// <summary>
        /// finance_check has no run_ prefix. It is a different string from run_finance_check in
        /// SetupAssistantToolNames, so the two never collide.
        /// </summary>
        public const string FinanceCheck = "finance_check";
        public const string GetSurveyEnvironment = "get_survey_environment";
        public const string ApplySurveySetup = "apply_survey_setup";
        public const string SaveSurveyPackage = "save_survey_package";
        public const string ApplySurveyPackage = "apply_survey_package";
        public const string FindUnusedSurveyFields = "find_unused_survey_fields";
        public const string DeleteSurveyFields = "delete_survey_fields";
        /// <summary>
        /// From here to the end, most names concern stock value, fifo and reconciliation between
        /// stock and accounting.
        /// </summary>
        public const string AnalyzeStockValueFile = "analyze_stock_value_file";
        public const string ListOffFifoBuckets = "list_off_fifo_buckets";
        public const string ExplainStockDiscrepancy = "explain_stock_discrepancy";
        public const string FindFifoDivergence = "find_fifo_divergence";
        public const string GetStockAdjustmentDiagnostics = "get_stock_adjustment_diagnostics";
        public const string GetBookedStockValue = "get_booked_stock_value";
        public const string CheckReconciliationPreconditions = "check_reconciliation_preconditions";
        public const string AnalyzeBookedValueReconciliation = "analyze_booked_value_reconciliation";
        public const string AnalyzeDailyStockAccountingDiff = "analyze_daily_stock_accounting_diff";
        public const string GetStockAppendix = "get_stock_appendix";
        public const string GetAccountingAppendix = "get_accounting_appendix";
        public const string RunMoveNegativeStock = "run_move_negative_stock";
        public const string SetStockFinancialDate = "set_stock_financial_date";
        public const string FetchStockValueReport = "fetch_stock_value_report";
        public const string BuildLocationMoveFile = "build_location_move_file";
        public const string GetUnpostedStockEntries = "get_unposted_stock_entries";
        public const string CreateStockValueDiagnosisPdf = "create_stock_value_diagnosis_pdf";
        /// <summary>
        /// construct_demo_data is the last constant. A new name added below it needs a value
        /// unequal to every other one here.
        /// </summary>
        public const string ConstructDemoData = "construct_demo_data";
    }
}
