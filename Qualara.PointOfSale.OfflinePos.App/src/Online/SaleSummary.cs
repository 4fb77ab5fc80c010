namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Lightweight view of a completed pos sale.
/// </summary>
public sealed record SaleSummary(string Number, DateTimeOffset CompletedAt, decimal Total,
    string OperatorName, string? CustomerName, string? CashRegisterName, bool? IsSent, int? SaperaId,
    IReadOnlyList<string>? Receipt = null)
{
    /// <summary>
    /// Whether this sale is on loan ("lån").
    /// </summary>
    public bool IsOnLoan { get; init; }
}
