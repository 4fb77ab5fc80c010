/*
 * One payout, with its number, date, sales, fees, paid-out amount and transactions.
 */
namespace Qualara.SyncTool.Actions.NetsSettlementAction;

public sealed record NexiSettlement(
    string SettlementNumber,
    DateTime PayoutDate,
    decimal Sales,
    decimal Fees,
    decimal Payout,
    IReadOnlyList<NexiTransaction> Transactions);
