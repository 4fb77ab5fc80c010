namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Choice for an integer property pointing to a supplier.
/// </summary>
public sealed record SupplierChoice(int Id, string Number, string Text);
