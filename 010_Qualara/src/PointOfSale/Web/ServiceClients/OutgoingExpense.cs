/*
 * Records an outgoing expense: its amount, cash register, creation time in UTC, description,
 * operator id and name, payment option names and an optional custom contra account number.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay ("OutgoingExpense Id={Id}")]
public class OutgoingExpense
{
    public decimal Amount { get; set; }

    public CashRegister CashRegister { get; set; }

    public DateTimeOffset CreatedAtUtc { get; set; }

    public int? CustomContraAccountNumber { get; set; }

    public string Description { get; set; }

    public int Id { get; set; }

    public int OperatorId { get; set; }

    public string OperatorName { get; set; }

    public string PaymentOptionDisplayName { get; set; }

    public string PaymentOptionSystemName { get; set; }
}
