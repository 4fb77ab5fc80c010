/*
 * One settlement line: its voucher and withdraw kind, its amount beside the voucher's amount, when
 * it was registered, and the supplier and customer unit ids.
 */
using System;

namespace Qualara.SyncTool.Actions.SettlementActions
{
  public class SettlementEntry
  {
    public required string VoucherIdentifier { get; init; }
    public string? VoucherTypeName { get; init; }
    public required string WithdrawKindName { get; init; }
    public decimal Amount { get; init; }
    public decimal VoucherAmount { get; init; }
    public DateTimeOffset RegisteredAt { get; init; }
    public int SupplierOrganizationalUnitId { get; init; }
    public int CustomerOrganizationalUnitId { get; init; }
  }
}
