namespace Qualara.SyncTool.Ai;

/// <summary>
/// An import step scheduled for execution. The <see cref="Note"/> tells the reader what the step is
/// for and — in particular — marks the deliberate <b>two passes</b> over the chart of accounts: the
/// VAT types reference accounts, and accounts reference VAT types, so accounts must be imported
/// before the VAT types (without mapping their VatType column) and again afterwards (with it mapped).
/// </summary>
public sealed record PlannedImportStep(int Order, string Action, string? Note, bool OmitVatType);

/// <summary>
/// A valid import plan: the steps to run in order, and the cross-references to validate afterwards.
/// </summary>
public sealed record ImportPlan(
    IReadOnlyList<PlannedImportStep> Steps,
    IReadOnlyList<ImportReference> ReferencesToValidate);
