namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// The question to the operator whether the finished order should count as invoiced,
/// by the given invoice.
/// </summary>
public sealed record OrderCompletionQuestion(string InvoiceNumber);
