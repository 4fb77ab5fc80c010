/*
 * A positional record holding a Name string and a decimal Amount.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Receipts;

public sealed record ReceiptPayment(string Name, decimal Amount);
