namespace Qualara.SyncTool.Ai.DemoData
{
    /// <summary>
    /// Descriptor of a created demo sales invoice (by its identifier).
    /// </summary>
    public sealed record DemoSalesInvoiceDescriptor(
        string Identifier,
        int CustomerActorId,
        DateTimeOffset InvoiceDate,
        decimal GrossAmount);

    /// <summary>
    /// The result of the DemoData sales invoice creation.
    /// </summary>
    public sealed record DemoSalesCreationResult(
        int InvoiceCount,
        int LineCount,
        IReadOnlyList<DemoSalesInvoiceDescriptor> Invoices,
        IReadOnlyList<string> Errors);
}
