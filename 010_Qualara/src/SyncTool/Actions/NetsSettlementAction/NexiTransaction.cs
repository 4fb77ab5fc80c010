/*
 * A single transaction in a settlement, with its date, reference and amount.
 */
namespace Qualara.SyncTool.Actions.NetsSettlementAction;

public sealed record NexiTransaction(DateTime Date, string Reference, decimal Amount);
