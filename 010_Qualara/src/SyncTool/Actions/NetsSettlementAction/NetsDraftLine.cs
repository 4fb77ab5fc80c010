/*
 * One draft entry with date, voucher, description, amount and account number.
 */
namespace Qualara.SyncTool.Actions.NetsSettlementAction;

public sealed record NetsDraftLine(DateTime Date, string Voucher, string Description, decimal Amount, int Account);
