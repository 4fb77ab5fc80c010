/*
 * Describes a dispatch: its customer, address and contact details, currency and total amount, its
 * items, its state, and how far its accounting booking and stock reserve application have got,
 * with a failure message for each. The constructor starts both collections empty, so a new
 * dispatch can take items and accounting flows right away.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("Dispatch Id={Id}")]
public class Dispatch
{
    public int? AccountingAppendixNumber { get; set; }
    public string AccountingBookingErrorMessage { get; set; }
    public IList<DispatchAccountingFlowRelation> AccountingFlows { get; set; }
    public AccountingProcessingState AccountingProcessingState { get; set; }
    public AddressDescriptor Address { get; set; }
    public string ApplyReservesFailureMessage { get; set; }
    public bool AreReservesApplied { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public CurrencyInfo Currency { get; set; }
    public SalesActorDescriptor Customer { get; set; }
    public DateTimeOffset? DispatchedAt { get; set; }
    public IList<DispatchItem> DispatchItems { get; set; }
    public string Email { get; set; }
    public int Id { get; set; }
    public string Identifier { get; set; }
    /// <summary>
    /// Nullable, so a dispatch can exist without a linked invoice id.
    /// </summary>
    public int? InvoiceId { get; set; }
    public int NumericIdentifier { get; set; }
    public OperatorDescriptor Operator { get; set; }
    public int OrganizationalUnitId { get; set; }
    public string PhoneNumber { get; set; }
    public DateTimeOffset? ReBookedAt { get; set; }
    public DispatchState State { get; set; }
    public decimal TotalAmount { get; set; }
    public Guid UniqueId { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }

    /// <summary>
    /// Only the two lists are created here; every other reference-typed property starts null until
    /// set.
    /// </summary>
    public Dispatch()
    {
        AccountingFlows = new List<DispatchAccountingFlowRelation>();
        DispatchItems = new List<DispatchItem>();
    }
}
