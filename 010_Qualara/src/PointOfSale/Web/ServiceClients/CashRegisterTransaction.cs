/*
 * Holds one cash register transaction record: its amounts, its links to a register, a certificate
 * revision, a sale or an outgoing expense, and its signature data.
 */
using System.Diagnostics;

using Qualara.Core.Contract.Api.Audit;

using JetBrains.Annotations;

namespace Qualara.PointOfSale.Web.ServiceClients;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
[DebuggerDisplay("CashRegisterTransaction Id={Id}")]
public class CashRegisterTransaction
{
    public decimal Amount { get; set; }
    public decimal AmountWithoutVat { get; set; }
    /// <summary>
    /// The null! initializer only silences nullable warnings, so the value stays null until it is
    /// set. Nothing keeps it in step with CashRegisterId.
    /// </summary>
    public CashRegister CashRegister { get; set; } = null!;
    public int CashRegisterId { get; set; }
    public CashRegisterCertificateRevision CertificateRevision { get; set; } = null!;
    public int CertificateRevisionId { get; set; }
    public string? CompanyIdentifier { get; set; }
    public ModificationInfo CreatedInfo { get; set; } = null!;
    public int Id { get; set; }
    public int Identifier { get; set; }
    public OutgoingExpense? OutgoingExpense { get; set; }
    public int? OutgoingExpenseId { get; set; }
    public CashRegisterTransaction? PreviousTransaction { get; set; }
    public int? PreviousTransactionId { get; set; }
    public Sale? Sale { get; set; }
    public int? SaleId { get; set; }
    public string? Signature { get; set; }
    public DateTimeOffset TransactionDate { get; set; }
    /// <summary>
    /// Unlike TransactionDate, this is a DateTime with no offset.
    /// </summary>
    public DateTime TransactionDateForSignature { get; set; }
    public string TransactionType { get; set; }
    public ModificationInfo UpdatedInfo { get; set; } = null!;
    public int UserId { get; set; }
}
