/*
 * Routes one tool-use block from the model to the matching method on the tool interface and wraps
 * the outcome as a tool-result block. Dispatch reads the block's id, name and JSON input, and
 * picks a tool by exact name. It turns input properties into typed arguments through the small
 * Read helpers below, then serializes whatever the tool returns with the shared JSON options. Any
 * exception raised while reading arguments, running the tool or serializing becomes an error
 * result that carries the tool name and message, instead of reaching the caller. The helpers scan
 * properties case-insensitively and treat an absent key as null, an empty list or a default given
 * by the caller.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// The ticket-scoped Import Assistant agent: dispatches the model's tool-use blocks to
/// <see cref="IImportAssistantTools"/>.
/// </summary>
public sealed partial class ImportAssistantAgent
{
    /// <summary>
    /// Per-turn safety valve on the number of tool-use iterations.
    /// </summary>
    private const int MaxIterationsPerTurn = 100;

    /// <summary>
    /// Receives every call that Dispatch routes; each named switch arm calls exactly one method on
    /// it.
    /// </summary>
    private readonly IImportAssistantTools _tools;

    /// <summary>
    /// Returns a tool-result block tagged with the block's id. Failures in argument conversion, in
    /// the tool or in serialization come back as an error block rather than as an exception.
    /// </summary>
    public ChatContentBlock Dispatch(ChatContentBlock toolUse)
    {
        // A missing id becomes empty so a result block can still be built; the result is echoed
        // back under this id.
        var id = toolUse.Id ?? "";
        // A missing name becomes empty, which matches no arm and reaches the NotSupportedException
        // branch, so the model sees "Tool '' failed: Unknown tool ''."
        var name = toolUse.Name ?? "";
        // A missing input becomes an empty object, so parameterless tools still run and every
        // reader below sees absent keys rather than a null object.
        var input = toolUse.Input ?? new JsonObject();
        // Argument conversion sits inside this try as well, so a bad date string, a non-integer
        // array element or a missing required array is reported to the model the same way as a
        // failing tool.
        try
        {
            // Tool names match exactly, but most input keys go through the case-insensitive Read
            // helpers; arrays and objects read through the indexer throw ArgumentException when
            // missing, except entryIds (empty list), only and replaces (null). Dates are parsed
            // with the invariant culture. Defaults differ per tool: dryRun is true for the survey
            // apply tools but false for category deletion and setup accounts, and lookbackDays
            // defaults to MaxIterationsPerTurn, i.e. 100. An organizationalUnitId of 0, or an
            // absent one, becomes null. record_reconciliation stamps local DateTime.Now and reads
            // matches and explained only when they are present as JSON values.
            object result = name switch
            {
                "get_active_step" => _tools.GetActiveStep(),
                "list_import_actions" => _tools.ListImportActions(),
                "get_target_schema" => _tools.GetTargetSchema(RequireString(input, "actionName")),
                "read_source_file" =>
                    _tools.ReadSourceFile(RequireString(input, "path"), ReadOptionalString(input, "characterSet")),
                "read_folder" => _tools.ReadFolder(RequireString(input, "path")),
                "write_file" => _tools.WriteFile(RequireString(input, "fileName"), RequireString(input, "content")),
                "add_id_column" => _tools.AddIdColumn(
                    RequireString(input, "path"),
                    ReadOptionalString(input, "characterSet"),
                    ReadOptionalString(input, "newFileName")),
                "plan_import_order" => _tools.PlanImportOrder(ReadStringArray(input, "actions")),
                "list_journals" => _tools.ListJournals(ReadOptionalString(input, "actionName") ?? ""),
                "list_account_groups" => _tools.ListAccountGroups(),
                "get_chart_of_accounts" => _tools.GetChartOfAccounts(
                    ReadBoolOrDefault(input, "includeGroupMemberships", false),
                    ReadOptionalString(input, "nameContains")),
                "validate_account_groups" => _tools.ValidateAccountGroups(),
                "get_default_actor_accounts" => _tools.GetDefaultActorAccounts(),
                "validate_references" => _tools.ValidateReferences(
                    RequireString(input, "dependentFile"),
                    RequireString(input, "dependentColumn"),
                    RequireString(input, "referenceAction"),
                    ReadOptionalString(input, "referenceFile"),
                    ReadOptionalString(input, "referenceColumn")),
                "propose_step" => _tools.ProposeStep(DeserializeProposal(input)),
                "save_definition" => _tools.SaveDefinition(RequireString(input, "fileName")),
                "document_setup" => _tools.DocumentSetup(),
                "dry_run" => _tools.DryRun(
                    ReadBool(input, "full"),
                    ReadOptionalString(input, "filePath"),
                    ReadOptionalString(input, "stepLabel")),
                "run_step" => _tools.RunStep(
                    RequireString(input, "filePath"),
                    ReadOptionalString(input, "stepLabel"),
                    ReadBool(input, "acceptMissingReferences")),
                "check_comparison" => _tools.CheckComparison(RequireString(input, "filePath")),
                "list_sapera_only" => _tools.ListSaperaOnly(ReadOptionalString(input, "folder")),
                "tidy_steps" => _tools.TidySteps(),
                "remove_steps" => _tools.RemoveSteps(
                    (input["files"] as JsonArray
                     ?? throw new ArgumentException("Missing 'files'."))
                    .Select(it => it!.GetValue<string>()).ToList()),
                "set_step_mappings" => _tools.SetStepMappings(
                    RequireString(input, "file"),
                    ReadOptionalString(input, "stepLabel"),
                    (input["mappings"] as JsonArray
                     ?? throw new ArgumentException("Missing 'mappings'."))
                    .Select(it => it!.Deserialize<MappingProposal>(JsonOptions)
                                  ?? throw new ArgumentException("A mapping could not be parsed.")).ToList()),
                "conversion_status" => _tools.GetConversionStatus(ReadOptionalString(input, "folder")),
                "verify_import" => _tools.VerifyImport(
                    RequireString(input, "filePath"),
                    ReadOptionalString(input, "stepLabel")),
                "create_financial_draft" => _tools.CreateFinancialDraft(
                    RequireString(input, "identifier"), ReadOptionalString(input, "displayName")),
                "create_financial_year" => _tools.CreateFinancialYear(
                    DateTime.Parse(RequireString(input, "start"), System.Globalization.CultureInfo.InvariantCulture),
                    DateTime.Parse(RequireString(input, "end"), System.Globalization.CultureInfo.InvariantCulture)),
                "delete_financial_year" => _tools.DeleteFinancialYear(
                    DateTime.Parse(RequireString(input, "start"), System.Globalization.CultureInfo.InvariantCulture),
                    DateTime.Parse(RequireString(input, "end"), System.Globalization.CultureInfo.InvariantCulture)),
                "book_financial_draft" => _tools.BookFinancialDraft(
                    RequireString(input, "draftIdentifier"),
                    DateTime.Parse(RequireString(input, "from"), System.Globalization.CultureInfo.InvariantCulture),
                    DateTime.Parse(RequireString(input, "to"), System.Globalization.CultureInfo.InvariantCulture),
                    ReadOptionalString(input, "approveThrough") is { } t
                        ? DateTime.Parse(t, System.Globalization.CultureInfo.InvariantCulture)
                        : null),
                "move_financial_draft_entries" => _tools.MoveFinancialDraftEntries(
                    RequireString(input, "draftIdentifier"),
                    (input["fromAppendixNo"] ?? throw new ArgumentException("Missing 'fromAppendixNo'.")).GetValue<int>(),
                    (input["toAppendixNo"] ?? throw new ArgumentException("Missing 'toAppendixNo'.")).GetValue<int>(),
                    RequireString(input, "reason")),
                "get_financial_years" => _tools.GetFinancialYears(),
                "set_current_financial_year" => _tools.SetCurrentFinancialYear(
                    DateTime.Parse(RequireString(input, "start"), System.Globalization.CultureInfo.InvariantCulture)),
                "set_accounts_actor_required" => _tools.SetAccountsActorRequired(
                    (input["accounts"] as JsonArray
                     ?? throw new ArgumentException("Missing 'accounts'."))
                    .Select(it => it!.GetValue<int>()).ToList(),
                    ReadBool(input, "required")),
                "settle_vat" => _tools.SettleVat(
                    (input["periods"] as JsonArray
                     ?? throw new ArgumentException("Missing 'periods'."))
                    .Select(it => it!.GetValue<string>()).ToList(),
                    RequireString(input, "reason")),
                "book_stock_draft" => _tools.BookStockDraft(RequireString(input, "draftName")),
                "list_stock_draft_entries" => _tools.ListStockDraftEntries(
                    RequireString(input, "draftName"),
                    ReadOptionalString(input, "product"),
                    ReadOptionalString(input, "serialNumber"),
                    ReadBoolOrDefault(input, "problemsOnly", false)),
                "remove_stock_draft_entries" => _tools.RemoveStockDraftEntries(
                    RequireString(input, "draftName"),
                    (input["entryIds"] as JsonArray)?.Select(it => it!.GetValue<int>()).ToList()
                        ?? new List<int>(),
                    ReadOptionalInt(input, "fromId"),
                    ReadOptionalInt(input, "toId"),
                    RequireString(input, "reason")),
                "set_stock_draft_entry_serial" => _tools.SetStockDraftEntrySerial(
                    RequireString(input, "draftName"),
                    (input["entryId"] ?? throw new ArgumentException("Missing 'entryId'.")).GetValue<int>(),
                    RequireString(input, "serialNumber"),
                    RequireString(input, "reason")),
                "set_force_default_stock_location" => _tools.SetForceDefaultStockLocation(
                    input["force"]?.GetValue<bool>(),
                    ReadOptionalString(input, "reason") ?? ""),
                "set_serial_number_uniqueness" => _tools.SetSerialNumberUniqueGlobally(
                    input["globallyUnique"]?.GetValue<bool>(),
                    ReadOptionalString(input, "reason") ?? ""),
                "rename_product_instance_serial" => _tools.RenameProductInstanceSerialNumber(
                    RequireString(input, "identifier"),
                    RequireString(input, "serialNumber"),
                    RequireString(input, "reason")),
                "delete_financial_accounts" => _tools.DeleteFinancialAccounts(
                    (input["accounts"] as JsonArray
                     ?? throw new ArgumentException("Missing 'accounts'."))
                    .Select(it => it!.GetValue<int>()).ToList()),
                "delete_creditor_categories" => _tools.DeleteCreditorCategories(
                    (input["categories"] as JsonArray
                     ?? throw new ArgumentException("Missing 'categories'."))
                    .Select(it => it!.GetValue<string>()).ToList(),
                    ReadBoolOrDefault(input, "dryRun", false)),
                "delete_debtor_categories" => _tools.DeleteDebtorCategories(
                    (input["categories"] as JsonArray
                     ?? throw new ArgumentException("Missing 'categories'."))
                    .Select(it => it!.GetValue<string>()).ToList(),
                    ReadBoolOrDefault(input, "dryRun", false)),
                "set_financial_setup_accounts" => _tools.SetFinancialSetupAccounts(
                    (input["accounts"] as JsonObject
                     ?? throw new ArgumentException("Missing 'accounts'."))
                    .ToDictionary(it => it.Key, it => it.Value!.GetValue<int>()),
                    ReadBoolOrDefault(input, "dryRun", false),
                    ReadBoolOrDefault(input, "allUnits", false),
                    ReadBoolOrDefault(input, "includeRoot", false)),
                "finance_check" => _tools.FinanceCheck(ReadOptionalString(input, "folder")),
                "note_deviation" => _tools.NoteDeviation(
                    ReadOptionalString(input, "folder"),
                    RequireString(input, "file"),
                    RequireString(input, "text")),
                "reconcile_with_reports" => _tools.ReconcileWithReports(
                    ReadOptionalString(input, "folder"),
                    DateTime.Parse(RequireString(input, "from"), System.Globalization.CultureInfo.InvariantCulture),
                    DateTime.Parse(RequireString(input, "cutoff"), System.Globalization.CultureInfo.InvariantCulture),
                    ReadBool(input, "includeDraft"),
                    (input["only"] as JsonArray)?.Select(it => it!.GetValue<string>()).ToList()),
                "record_reconciliation" => _tools.RecordReconciliation(
                    ReadOptionalString(input, "folder"),
                    new ReconciliationFigure(
                        RequireString(input, "name"),
                        ReadOptionalDecimal(input, "customer"),
                        ReadOptionalDecimal(input, "sapera"),
                        input["matches"] is JsonValue ? ReadBool(input, "matches") : null,
                        ReadOptionalString(input, "note"),
                        ReadOptionalString(input, "report"),
                        DateTime.Now,
                        input["explained"] is JsonValue ? ReadBool(input, "explained") : null),
                    (input["replaces"] as JsonArray)?.Select(it => it!.GetValue<string>()).ToList()),
                "create_conversion_report" => _tools.CreateConversionReport(
                    ReadOptionalString(input, "folder"),
                    ReadOptionalString(input, "title"),
                    ReadOptionalString(input, "decisionsFile"),
                    input["summary"] is JsonArray ? ReadStringArray(input, "summary") : null,
                    input["sections"] is { } secs
                        ? secs.Deserialize<List<ConversionReportSection>>(JsonOptions) : null),
                "copy_category_accounts" => _tools.CopyCategoryAccounts(
                    ReadOptionalString(input, "sourceUnit"),
                    ReadStringArray(input, "destinationUnits")),
                "get_survey_environment" => _tools.GetSurveyEnvironment(),
                "apply_survey_setup" => _tools.ApplySurveySetup(
                    DeserializeSurveyDefinition(input),
                    ReadBoolOrDefault(input, "dryRun", true)),
                "save_survey_package" => _tools.SaveSurveyPackage(RequireString(input, "fileName")),
                "apply_survey_package" => _tools.ApplySurveyPackage(
                    RequireString(input, "path"),
                    ReadBoolOrDefault(input, "dryRun", true)),
                "find_unused_survey_fields" => _tools.FindUnusedSurveyFields(
                    ReadOptionalString(input, "systemNameContains")),
                "delete_survey_fields" => _tools.DeleteSurveyFields(ReadStringArray(input, "fieldSystemNames")),
                "analyze_stock_value_file" => _tools.AnalyzeStockValueFile(
                    RequireString(input, "filePath"),
                    RequireString(input, "identifierColumn"),
                    RequireString(input, "valueColumn"),
                    ReadOptionalString(input, "fifoColumn"),
                    ReadOptionalString(input, "locationColumn"),
                    ReadOptionalString(input, "ouColumn"),
                    ReadOptionalString(input, "antalColumn"),
                    ReadInt(input, "topN", 10),
                    ReadOptionalString(input, "characterSet")),
                "list_off_fifo_buckets" => _tools.ListOffFifoBuckets(
                    RequireString(input, "filePath"),
                    RequireString(input, "identifierColumn"),
                    RequireString(input, "valueColumn"),
                    ReadOptionalString(input, "fifoColumn"),
                    ReadOptionalString(input, "locationColumn"),
                    ReadOptionalString(input, "ouColumn"),
                    ReadOptionalString(input, "antalColumn"),
                    ReadOptionalString(input, "variantColumn"),
                    ReadOptionalString(input, "serialColumn"),
                    ReadOptionalString(input, "characterSet")),
                "explain_stock_discrepancy" => _tools.ExplainStockDiscrepancy(
                    RequireString(input, "productIdentifier"),
                    ReadOptionalString(input, "location")),
                "find_fifo_divergence" => _tools.FindFifoDivergence(
                    RequireString(input, "productIdentifier"), ReadOptionalString(input, "locationIdentifier") ?? ""),
                "get_stock_adjustment_diagnostics" => _tools.GetStockAdjustmentDiagnostics(),
                "get_booked_stock_value" => _tools.GetBookedStockValue(ReadOptionalString(input, "asOfDate")),
                "check_reconciliation_preconditions" => _tools.CheckReconciliationPreconditions(),
                "analyze_booked_value_reconciliation" => _tools.AnalyzeBookedValueReconciliation(
                    RequireString(input, "filePath"),
                    RequireString(input, "identifierColumn"),
                    RequireString(input, "valueColumn"),
                    ReadOptionalString(input, "fifoColumn"),
                    ReadOptionalString(input, "locationColumn"),
                    ReadOptionalString(input, "ouColumn"),
                    ReadOptionalString(input, "antalColumn"),
                    ReadOptionalString(input, "variantColumn"),
                    ReadOptionalString(input, "serialColumn"),
                    ReadOptionalString(input, "characterSet"),
                    ReadOptionalString(input, "asOfDate"),
                    ReadOptionalInt(input, "regulationAccountNumber")),
                "analyze_daily_stock_accounting_diff" => _tools.AnalyzeDailyStockAccountingDiff(
                    RequireString(input, "filePath"),
                    ReadOptionalString(input, "dateColumn"),
                    ReadOptionalString(input, "changeColumn"),
                    ReadOptionalString(input, "notMatchFinansColumn"),
                    ReadOptionalString(input, "notMatchLagerColumn"),
                    ReadInt(input, "lookbackDays", MaxIterationsPerTurn),
                    ReadInt(input, "topN", 20),
                    ReadInt(input, "trivialityKr", 2),
                    ReadOptionalString(input, "characterSet")),
                "get_stock_appendix" => _tools.GetStockAppendix(ReadInt(input, "appendixNumber", 0)),
                "get_accounting_appendix" => _tools.GetAccountingAppendix(ReadInt(input, "appendixNumber", 0)),
                "run_move_negative_stock" => _tools.RunMoveNegativeStock(
                    ReadOptionalString(input, "productIdentifier"),
                    ReadOptionalString(input, "moveToLocationExceptionList")),
                "set_stock_financial_date" => _tools.SetStockFinancialDate(ReadOptionalString(input, "financialDate")),
                "fetch_stock_value_report" => _tools.FetchStockValueReport(
                    // 0 / absent = no unit filter; positive = that unit.
                    ReadInt(input, "organizationalUnitId", 0) is var unitId && unitId > 0 ? unitId : null,
                    ReadOptionalString(input, "directory")),
                "get_unposted_stock_entries" => _tools.GetUnpostedStockEntries(),
                "build_location_move_file" => _tools.BuildLocationMoveFile(
                    RequireString(input, "filePath"),
                    RequireString(input, "identifierColumn"),
                    RequireString(input, "locationColumn"),
                    RequireString(input, "antalColumn"),
                    RequireString(input, "fromLocation"),
                    ReadOptionalString(input, "toLocation"),
                    ReadOptionalString(input, "targetStrategy"),
                    ReadOptionalString(input, "serialColumn"),
                    ReadOptionalString(input, "variantColumn"),
                    ReadOptionalString(input, "ouColumn"),
                    ReadOptionalString(input, "characterSet"),
                    ReadOptionalString(input, "outputFileName"),
                    ReadOptionalString(input, "costColumn")),
                "create_stock_value_diagnosis_pdf" =>
                    _tools.CreateStockValueDiagnosisPdf(
                        input.Deserialize<Ai.StockValue.StockValueDiagnosisPdfInput>(JsonOptions)
                        ?? throw new ArgumentException("create_stock_value_diagnosis_pdf input could not be parsed.")),
                "construct_demo_data" => _tools.ConstructDemoData(ReadOptionalString(input, "fromDate")),
                _ => throw new NotSupportedException($"Unknown tool '{name}'."),
            };
            // Whatever the tool returns, whatever its type, is serialized with the shared
            // JsonOptions and sent as the result text; an exception during serialization falls
            // into the catch below.
            return ChatContentBlock.ToolResult(id, JsonSerializer.Serialize(result, JsonOptions));
        }
        catch (Exception ex)
        {
            // Only the exception message is kept, not its type or inner exceptions. For example,
            // an unknown tool "foo" yields "Tool 'foo' failed: Unknown tool 'foo'." flagged as an
            // error.
            return ChatContentBlock.ToolResult(id, "Tool '" + name + "' failed: " + ex.Message, isError: true);
        }
    }

    /// <summary>
    /// Deserializes the whole input object as the proposal, not a nested property; a null result
    /// becomes an InvalidOperationException, which Dispatch reports as a failed propose_step.
    /// </summary>
    private static StepProposal DeserializeProposal(JsonObject input)
        => input.Deserialize<StepProposal>(JsonOptions)
           ?? throw new InvalidOperationException("propose_step input could not be parsed.");

    /// <summary>
    /// The survey setup arrives nested under "definition"; the rest of the input holds the switches.
    /// </summary>
    private static SurveySetup.SurveySetupDefinition DeserializeSurveyDefinition(JsonObject input)
    {
        // Scans every property rather than indexing, so "Definition" or "DEFINITION" is accepted
        // too.
        foreach (var p in input)
        {
            // A matching key whose value is not an object (string, array or null) is skipped and
            // the scan continues, so it counts as missing unless another casing of the key holds
            // an object.
            if (string.Equals(p.Key, "definition", StringComparison.OrdinalIgnoreCase)
                && p.Value is JsonObject definition)
            {
                // Only the nested object is deserialized; switches such as dryRun are read from
                // the outer input by Dispatch itself.
                return definition.Deserialize<SurveySetup.SurveySetupDefinition>(JsonOptions)
                       ?? throw new InvalidOperationException("apply_survey_setup 'definition' could not be parsed.");
            }
        }
        // Reached when no key matches or when no match holds an object, which Dispatch reports as
        // a failed apply_survey_setup.
        throw new ArgumentException("Missing required parameter 'definition'.");
    }

    /// <summary>
    /// A string input, or null when the key is absent or only whitespace. Property lookup is
    /// case-insensitive so the model can use either casing.
    /// </summary>
    private static string? ReadOptionalString(JsonObject input, string property)
    {
        // Linear scan with an ordinal ignore-case comparison; if two keys differ only in case, the
        // first one in the object's order is used and the other is never read.
        foreach (var p in input)
        {
            if (string.Equals(p.Key, property, StringComparison.OrdinalIgnoreCase))
            {
                // GetValue<string> throws for a number, a boolean or a nested node, and Dispatch
                // reports that as a failed call; a JSON null yields null here.
                var value = p.Value?.GetValue<string>();
                // Blank text such as "   " collapses to null, so callers treat it as absent and
                // their ?? "" or optional handling applies.
                return string.IsNullOrWhiteSpace(value) ? null : value;
            }
        }
        // No key matched in any casing.
        return null;
    }

    /// <summary>A string-array input, or an empty array when the key is absent.</summary>
    private static IReadOnlyList<string> ReadStringArray(JsonObject input, string property)
    {
        foreach (var p in input)
        {
            // The first case-insensitive match is taken, but only if it holds an array.
            if (string.Equals(p.Key, property, StringComparison.OrdinalIgnoreCase))
            {
                // A matching key that is not an array is ignored and the scan goes on, ending in
                // the empty result if nothing else matches.
                if (p.Value is JsonArray array)
                {
                    // Null elements are dropped, so ["a", null, "b"] gives two entries; a
                    // non-string element still throws from GetValue.
                    return array.Where(n => n != null).Select(n => n!.GetValue<string>()).ToList();
                }
            }
        }
        // An empty list rather than null, so callers such as plan_import_order and
        // delete_survey_fields get a non-null list even when the key is absent.
        return Array.Empty<string>();
    }

    /// <summary>An int input with a default when the key is absent.</summary>
    private static int ReadInt(JsonObject input, string property, int defaultValue)
    {
        foreach (var p in input)
        {
            // Returns on the first case-insensitive match, even when that value cannot be used and
            // the default follows.
            if (string.Equals(p.Key, property, StringComparison.OrdinalIgnoreCase))
            {
                // Fast path for a JSON number; a JSON null gives the default. When GetValue<int>
                // throws, as it does for the string "25" or for 3.5, the node's text is parsed
                // instead: "25" gives 25, while 3.5 and "abc" fall back to the default.
                try { return p.Value?.GetValue<int>() ?? defaultValue; }
                catch { return int.TryParse(p.Value?.ToString(), out var parsed) ? parsed : defaultValue; }
            }
        }
        // An absent key yields the caller's default, such as topN 10 or 20 depending on the tool,
        // or 0 for the appendix numbers.
        return defaultValue;
    }

    /// <summary>
    /// A decimal input, or null when the key is absent. Numbers may also arrive as strings; they are
    /// parsed invariantly, never with the host culture.
    /// </summary>
    private static decimal? ReadOptionalDecimal(JsonObject input, string property)
    {
        foreach (var p in input)
        {
            // The first case-insensitive match decides the result; later keys are never checked.
            if (string.Equals(p.Key, property, StringComparison.OrdinalIgnoreCase))
            {
                // A JSON null counts the same as an absent key.
                if (p.Value == null)
                {
                    return null;
                }

                // Direct read of a JSON number into a decimal, which keeps values like 0.1 exact
                // where a double would not.
                try { return p.Value.GetValue<decimal>(); }
                catch
                {
                    // Fallback for numbers sent as strings. NumberStyles.Number allows a sign,
                    // thousands separators and a decimal point under invariant rules, so
                    // "1,234.50" parses to 1234.50, while "1.234,50" or "n/a" yields null instead
                    // of an error.
                    return decimal.TryParse(p.Value.ToString(), System.Globalization.NumberStyles.Number,
                        System.Globalization.CultureInfo.InvariantCulture, out var parsed) ? parsed : null;
                }
            }
        }
        // No key matched, so the figure stays null for the reconciliation record or the analysis.
        return null;
    }

    /// <summary>An int input, or null when the key is absent or not a number.</summary>
    private static int? ReadOptionalInt(JsonObject input, string property)
    {
        foreach (var p in input)
        {
            // As in the other readers, the first case-insensitive match wins.
            if (string.Equals(p.Key, property, StringComparison.OrdinalIgnoreCase))
            {
                // A JSON null gives null rather than a default, unlike ReadInt.
                if (p.Value == null)
                {
                    return null;
                }

                // Numbers are read directly; a string such as "12" is parsed to 12. Text that does
                // not parse, such as "x" or 2.5, becomes null, which the tool receives as an
                // absent bound or account number.
                try { return p.Value.GetValue<int>(); }
                catch { return int.TryParse(p.Value.ToString(), out var parsed) ? parsed : null; }
            }
        }
        // No matching key, so the tool receives null.
        return null;
    }
}
