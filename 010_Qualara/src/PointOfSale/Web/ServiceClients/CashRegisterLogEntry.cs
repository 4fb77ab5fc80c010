/*
 * One log entry for an operation on a cash register: the operator id, the operation type and
 * state, and the creation time in UTC. CashRegister starts as null until assigned.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CashRegisterLogEntry Id={Id}")]
public class CashRegisterLogEntry
{
    public CashRegister CashRegister { get; set; } = null!;
    public DateTimeOffset CreatedAtUtc { get; set; }
    public int Id { get; set; }
    public int OperatorId { get; set; }
    public CashRegisterOperationState State { get; set; }
    public CashRegisterOperationType Type { get; set; }
}
