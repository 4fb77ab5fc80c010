/*
 * A positional record holding two integers, Balance and Earned.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Receipts;

public sealed record ReceiptLoyalty(int Balance, int Earned);
