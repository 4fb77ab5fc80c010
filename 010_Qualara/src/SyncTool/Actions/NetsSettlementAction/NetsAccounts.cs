/*
 * Holds the bank, fee and clearing account numbers used to build draft lines.
 */
namespace Qualara.SyncTool.Actions.NetsSettlementAction;

public sealed record NetsAccounts(int Bank, int Fees, int Clearing);
