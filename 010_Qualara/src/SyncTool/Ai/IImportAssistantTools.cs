using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Qualara.SyncTool.Ai.SurveySetup;
using Qualara.SyncTool.Ai.StockValue;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Tool surface for the import assistant's tool-using agents. Each method mirrors one tool the model can call;
/// step building and file writing live behind this boundary.
/// </summary>
public interface IImportAssistantTools
{
   /// <summary>Describes the import step the wizard has open right now.</summary>
   ActiveStepInfo GetActiveStep();

   /// <summary>Lists everything the import folder can import: plugins, actions and default file names.</summary>
   IReadOnlyList<ImportActionInfo> ListImportActions();

   /// <summary>Describes one import action's editable target: per-column type and whether it is the natural key.</summary>
   TargetSchema GetTargetSchema(string actionName);

   /// <summary>Reads a source file and sniffs its columns, sample rows, delimiter and header convention.</summary>
   SourceFileInfo ReadSourceFile(string path, string characterSet = null);

   /// <summary>Writes a file into the working folder.</summary>
   WriteFileResult WriteFile(string fileName, string content);

   /// <summary>Writes a companion of the source file with one prepended column of synthesized codes.</summary>
   AddIdColumnResult AddIdColumn(string path, string characterSet, string newFileName);

   /// <summary>Lists the files in a folder.</summary>
   FolderListing ReadFolder(string path);

   /// <summary>Orders the given import steps for a full run.</summary>
   ImportPlan PlanImportOrder(IReadOnlyList<string> actions);

   /// <summary>Re-lays the working folder's run plan.</summary>
   TidyStepsResult TidySteps();

   /// <summary>Removes definitions from the working folder's run plan by step file name.</summary>
   TidyStepsResult RemoveSteps(IReadOnlyList<string> files);

   /// <summary>Sets the conversion mapping a step converts source data through.</summary>
   ConversionSetupResult SetStepMappings(string file, string stepLabel, IReadOnlyList<MappingProposal> mappings);

   /// <summary>Reports the conversion status of a folder.</summary>
   ConversionStatusReport GetConversionStatus(string folder);

   /// <summary>Verifies an imported step from the source file it converted and the step label.</summary>
   ImportVerification VerifyImport(string filePath, string stepLabel);

   /// <summary>Renders a conversion work report PDF from sections spelled in data.</summary>
   ConversionReportResult CreateConversionReport(string folder, string title, string decisionsFile,
      IReadOnlyList<string> summary, IReadOnlyList<ConversionReportSection> sections);

   /// <summary>Records a note on a step's file.</summary>
   NoteDeviationResult NoteDeviation(string folder, string file, string text);

   /// <summary>The periodic reconciliation reports of the current unit within the given period.</summary>
   ReconciliationReportsResult ReconcileWithReports(string folder, DateTime from, DateTime cutoff, bool includeDraft, IReadOnlyCollection<string> only = null);

   /// <summary>Records a figure that was reconciled.</summary>
   string RecordReconciliation(string folder, ReconciliationFigure figure, IReadOnlyCollection<string> replaces = null);

   /// <summary>Creates a financial conversion draft.</summary>
   ConversionSetupResult CreateFinancialDraft(string identifier, string displayName);

   /// <summary>Creates a financial year with the given period.</summary>
   ConversionSetupResult CreateFinancialYear(DateTime start, DateTime end);

   /// <summary>Deletes a financial year.</summary>
   ConversionSetupResult DeleteFinancialYear(DateTime start, DateTime end);

   /// <summary>Lists the organizational unit's financial years with their periods.</summary>
   IReadOnlyList<FinancialYearInfo> GetFinancialYears();

   /// <summary>Sets the unit's current financial year.</summary>
   ConversionSetupResult SetCurrentFinancialYear(DateTime start);

   /// <summary>Flips the account-actor-required flag for the given accounts.</summary>
   ConversionSetupResult SetAccountsActorRequired(IReadOnlyList<int> accountNumbers, bool required);

   /// <summary>Flips VAT settlement for the given periods.</summary>
   ConversionSetupResult SettleVat(IReadOnlyList<string> periods, string reason);

   /// <summary>Books one inventory draft.</summary>
   ConversionSetupResult BookStockDraft(string draftName);

   /// <summary>Whether serial numbers are unique company-wide.</summary>
   ConversionSetupResult SetSerialNumberUniqueGlobally(bool? unique, string reason);

   /// <summary>Whether the default stock location is forced.</summary>
   ConversionSetupResult SetForceDefaultStockLocation(bool? force, string reason);

   /// <summary>Renames a product instance's serial number.</summary>
   ConversionSetupResult RenameProductInstanceSerialNumber(string identifier, string serialNumber, string reason);

   /// <summary>Deletes the given financial accounts by account number.</summary>
   ConversionSetupResult DeleteFinancialAccounts(IReadOnlyList<int> accountNumbers);

   /// <summary>Deletes creditor (supplier) categories.</summary>
   ConversionSetupResult DeleteCreditorCategories(IReadOnlyList<string> names, bool dryRun);

   /// <summary>Deletes debtor (customer) categories.</summary>
   ConversionSetupResult DeleteDebtorCategories(IReadOnlyList<string> names, bool dryRun);

   /// <summary>Lists a stock draft's entries, filtered optionally by product, serial and problems.</summary>
   StockDraftLinesResult ListStockDraftEntries(string draftName, string product, string serialNumber, bool problemsOnly);

   /// <summary>Deletes draft entries by id or inclusive id range.</summary>
   ConversionSetupResult RemoveStockDraftEntries(string draftName, IReadOnlyList<int> entryIds, int? fromId, int? toId, string reason);

   /// <summary>Keys an entry to one specific serialized instance of its product.</summary>
   ConversionSetupResult SetStockDraftEntrySerial(string draftName, int entryId, string serialNumber, string reason);

   /// <summary>Sets the default accounts per role.</summary>
   ConversionSetupResult SetFinancialSetupAccounts(IReadOnlyDictionary<string, int> accountsByRole, bool dryRun = false, bool allUnits = false, bool includeRoot = false);

   /// <summary>Books one financial draft's entries as journals.</summary>
   ConversionSetupResult BookFinancialDraft(string draftIdentifier, DateTime from, DateTime to, DateTime? approveThrough = null);

   /// <summary>Moves draft entries by inclusive appendix number.</summary>
   ConversionSetupResult MoveFinancialDraftEntries(string draftIdentifier, int fromAppendixNo, int toAppendixNo, string reason);

   /// <summary>Checks finance's conversion prerequisites. Read-only.</summary>
   SetupCheckReport FinanceCheck(string folder);

   /// <summary>Checks whether every distinct key in a dependent file's column is present in a reference action's output.</summary>
   ReferenceValidationResult ValidateReferences(string dependentFile, string dependentColumn, string referenceAction, string referenceFile, string referenceColumn);

   /// <summary>Lists journals with account groups.</summary>
   JournalListing ListJournals(string actionName);

   /// <summary>Lists account groups with their member accounts.</summary>
   AccountGroupListing ListAccountGroups();

   /// <summary>Chart of accounts with account group membership.</summary>
   ChartOfAccountsListing GetChartOfAccounts(bool includeGroupMemberships, string nameContains);

   /// <summary>Validates that account groups exist and that journal account groups resolve.</summary>
   AccountGroupValidationResult ValidateAccountGroups();

   /// <summary>Lists the default actor accounts.</summary>
   DefaultActorAccountsResult GetDefaultActorAccounts();

   /// <summary>Reports the document setup of the current unit.</summary>
   DocumentSetupResult DocumentSetup();

   /// <summary>Adds or updates an entry in the editable model.</summary>
   ProposeStepResult ProposeStep(StepProposal proposal);

   /// <summary>Writes the model as a steps file into the working folder.</summary>
   SaveDefinitionResult SaveDefinition(string fileName);

   /// <summary>Validates the model and checks it against the input files, without writing anything.</summary>
   DryRunResult DryRun(bool full = false, string filePath = null, string stepLabel = null);

   /// <summary>Executes one prepared step against the current unit.</summary>
   RunResult RunStep(string filePath, string stepLabel = null, bool acceptMissingReferences = false);

   /// <summary>Compares a converted file against the target system's own re-read.</summary>
   ComparisonReport CheckComparison(string filePath);

   /// <summary>Lists what exists only in the target system for a folder.</summary>
   SaperaOnlyReport ListSaperaOnly(string folder);

   /// <summary>Copies category accounts from one unit to the destination units.</summary>
   CopyCategoryAccountsResult CopyCategoryAccounts(string sourceUnit, IReadOnlyList<string> destinationUnits);

   /// <summary>Describes the survey environment.</summary>
   SurveyEnvironmentInfo GetSurveyEnvironment();

   /// <summary>Applies a survey environment setup to the listed units.</summary>
   SurveySetupPlan ApplySurveySetup(SurveySetupDefinition definition, bool dryRun);

   /// <summary>Saves the current unit's survey setup to a package file.</summary>
   SaveSurveyPackageResult SaveSurveyPackage(string fileName);

   /// <summary>Applies a survey package's environment setup.</summary>
   SurveySetupPlan ApplySurveyPackage(string path, bool dryRun);

   /// <summary>Custom survey fields not referenced by any survey, matching an optional name fragment.</summary>
   UnusedFieldsResult FindUnusedSurveyFields(string systemNameContains);

   /// <summary>Deletes the listed custom survey fields.</summary>
   DeleteFieldsResult DeleteSurveyFields(IReadOnlyList<string> fieldSystemNames);

   /// <summary>Reads the stock value report aggregates.</summary>
   StockValueAnalysisResult AnalyzeStockValueFile(string filePath, string identifierColumn, string valueColumn, string fifoColumn, string locationColumn, string ouColumn, string antalColumn, int topN, string characterSet);

   /// <summary>Lists the stock buckets that carry quantity but no value.</summary>
   OffFifoBucketsResult ListOffFifoBuckets(string filePath, string identifierColumn, string valueColumn, string fifoColumn, string locationColumn, string ouColumn, string antalColumn, string variantColumn, string serialColumn, string characterSet);

   /// <summary>Compares a product's stock at one location against the inventoried stock.</summary>
   FifoDivergenceResult FindFifoDivergence(string productIdentifier, string locationIdentifier);

   /// <summary>Reads the inventory's stock-block diagnostics.</summary>
   StockAdjustmentDiagnostics GetStockAdjustmentDiagnostics();

   /// <summary>The booked stock value as of a date.</summary>
   BookedStockValueResult GetBookedStockValue(string asOfDate);

   /// <summary>Checks the preconditions of a stock reconciliation.</summary>
   ReconciliationPreconditionsResult CheckReconciliationPreconditions();

   /// <summary>Values the physical stock against the accounting balances.</summary>
   BookedValueReconciliationResult AnalyzeBookedValueReconciliation(string filePath, string identifierColumn, string valueColumn, string fifoColumn, string locationColumn, string ouColumn, string antalColumn, string variantColumn, string serialColumn, string characterSet, string asOfDate, int? regulationAccountNumber);

   /// <summary>Daily mismatch/adjustment diff from a stock accounting diff export.</summary>
   DailyStockAccountingDiffResult AnalyzeDailyStockAccountingDiff(string filePath, string dateColumn, string changeColumn, string notMatchFinansColumn, string notMatchLagerColumn, int lookbackDays, int topN, decimal trivialityKr, string characterSet);

   /// <summary>A stock accounting appendix.</summary>
   StockAppendixResult GetStockAppendix(int appendixNumber);

   /// <summary>An accounting appendix's journals with their entries.</summary>
   AccountingAppendixResult GetAccountingAppendix(int appendixNumber);

   /// <summary>Moves negative stock positions to a new location.</summary>
   MoveNegativeStockResult RunMoveNegativeStock(string productIdentifier, string moveToLocationExceptionList);

   /// <summary>Sets the financial date of converted stock.</summary>
   SetStockFinancialDateResult SetStockFinancialDate(string financialDate);

   /// <summary>The organizational unit's stock value report.</summary>
   StockValueReportResult FetchStockValueReport(int? organizationalUnitId, string directory);

   /// <summary>Converts an export of stock into a file of quantity moves from one location to another.</summary>
   LocationMoveFileResult BuildLocationMoveFile(string filePath, string identifierColumn, string locationColumn, string antalColumn, string fromLocation, string toLocation, string targetStrategy, string serialColumn, string variantColumn, string ouColumn, string characterSet, string outputFileName, string costColumn);

   /// <summary>Reads the stock entries that have not been posted yet.</summary>
   UnpostedStockEntriesResult GetUnpostedStockEntries();

   /// <summary>Creates the stock value diagnosis PDF.</summary>
   StockValueDiagnosisPdfResult CreateStockValueDiagnosisPdf(StockValueDiagnosisPdfInput input);

   /// <summary>Explains a stock discrepancy for one product at one location.</summary>
   StockDiscrepancyExplanation ExplainStockDiscrepancy(string productIdentifier, string location);

   /// <summary>Converts the prepared stock value portfolio into demo data.</summary>
   ConstructDemoDataResult ConstructDemoData(string fromDate = null);

   /// <summary>Pre-approval text for a tool call; none by default.</summary>
   public string PreApprovalFor(string tool, JsonObject input)
   {
      // A default interface member: implementations that don't override it give no pre-approval
      // text for any tool.
      return null;
   }
}
