using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Snapshot of the environment surveys by
/// <see cref="SurveyLookupTools"/>: the inspection surveys that already exist (so the model picks
/// reuse-or-create), a value sample for each field on one of them, and the field types the survey
/// type supports. Built render-side when the panel loads and handed over via
/// <see cref="IAssistantActionContext.SurveyEnvironment"/> each turn.
/// </summary>
/// <param name="LookupFailed">
/// The field lookup failed outright (not just "no such survey") — the panel won't turn this into its
/// alarming "lookup failed" banner unless it &lt;i&gt;knows&lt;/i&gt; that's what happened.
/// </param>
public sealed record SurveyEnvironmentInfo(
    IReadOnlyList<string> ExistingSurveyTypeSystemNames,
    IReadOnlyList<SurveyEnvironmentField> ExistingFields,
    IReadOnlyList<string> ValidFieldTypes,
    bool LookupFailed);

/// <summary>
/// The active script step handed to the app actions — which job, its current file (read, so the
/// model can reference specs) and how many mappings are configured.
/// </summary>
/// <param name="FilePath">
/// The path of the step's file on disk, or empty when there isn't one (or it can't be read). These
/// actions read the file server-side and send its content to the model — the file is local, not
/// something the model could fetch by itself, so the app does this even when
/// AssistantIncludeCurrentFile is off.
/// </param>
public sealed record ActiveStepInfo(string ActionName, string ActionDisplayName, string FilePath, bool HasFile, int MappingCount);

/// <summary>
/// Result of writing a generated file: where it landed, how big it is, and — if the write had to
/// widen past <see cref="AssistantToolPolicy.AssistantOutputDir"/> because the path fell outside it
/// — a note for the panel to show.
/// </summary>
public sealed record WriteFileResult(string Path, long Bytes, string? NotInPlan = null);

/// <summary>
/// Result of <c>add_id_column</c>: which file it stamped, the column it named, and how many data
/// rows it gave their new leading value.
/// </summary>
public sealed record AddIdColumnResult(string Path, string ColumnName, long Rows);

/// <summary>One job the model can pick in <c>load_current_script</c>/<c>configure_import_step</c>.</summary>
/// <param name="Name">Canonical action class name — what <c>configure_import_step</c> expects.</param>
/// <param name="DisplayName">The button caption (not always <c>Name</c> minus underscores).</param>
/// <param name="Description">Panel description, when the action has one.</param>
public sealed record ImportActionInfo(string Name, string DisplayName, string Description);

/// <summary>A livewire column the model can fill in on the target survey.</summary>
/// <param name="IsIdentifier">The identifier column, set to the short person ID.</param>
/// <param name="SupportsUpdate">A non-identifier column that can be refreshed on re-import.</param>
/// <param name="IsRequired">Required for the survey's SurveyType.</param>
public sealed record TargetColumn(string Name, bool IsIdentifier, bool SupportsUpdate, bool IsRequired);

/// <summary>A job parameter the model can set, with its default and help text.</summary>
public sealed record TargetParameter(string Name, string DefaultValue, string Type, string? Help);
