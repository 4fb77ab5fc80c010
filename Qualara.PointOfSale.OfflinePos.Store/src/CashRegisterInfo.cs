/*
 * Value record giving a cash register's identity and whether it is enabled and supports signed
 * transactions.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public sealed record CashRegisterInfo(int Id, string Name, bool IsEnabled, bool IsSignedTransactionsSupported);
