namespace Qualara.SyncTool.Ai.DemoData
{
    /// <summary>
    /// A demo sales invoice for the customer with the given identifier, with its invoice date and lines.
    /// </summary>
    public sealed record DemoSalesInvoice(
        string CustomerIdentifier,
        DateTimeOffset InvoiceDate,
        IReadOnlyList<DemoSalesLine> Lines);
}
