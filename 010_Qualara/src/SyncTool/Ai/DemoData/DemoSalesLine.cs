namespace Qualara.SyncTool.Ai.DemoData
{
    /// <summary>
    /// A demo sales invoice line: the product is given by its identifier.
    /// </summary>
    public sealed record DemoSalesLine(
        string ProductIdentifier,
        string DisplayName,
        int Quantity,
        int Price);
}
