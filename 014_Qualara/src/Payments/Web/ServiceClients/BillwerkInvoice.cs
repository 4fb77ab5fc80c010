using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Stores metadata and state of an invoice in Billwerk related to a <see cref="BillwerkSubscription"/>
/// </summary>
[DebuggerDisplay($"{nameof(BillwerkInvoice)} Id={{Id}}")]
public class BillwerkInvoice
{
    /// <summary>
    /// Records when the invoice was created in Billwerk.
    /// </summary>
    public DateTimeOffset? CreatedInBillwerkAt { get; set; }

    /// <summary>
    /// Records who or what created the record here in QUALARA and when
    /// </summary>
    public ModificationInfo CreatedInfo { get; set; } = null!;

    /// <summary>
    /// The unique ID of the invoice in QUALARA and Billwerk, assigned by Billwerk
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Invoice lines that the invoice service sent when requesting invoice creation via
    /// <see cref="IBillwerkService.CreateInvoice"/>
    /// </summary>
    public required IList<BillwerkInvoiceLine> Lines { get; set; }

    /// <summary>
    /// Stores info about whether the invoice is in the processing state and, in case of failure, 
    /// what are the failure error messages
    /// </summary>
    public BillwerkInvoiceStateInfo StateInfo { get; set; } = null!;

    /// <summary>
    /// The subscription for which invoice was created
    /// </summary>
    public required BillwerkSubscription Subscription { get; set; }

    /// <summary>
    /// QUALARA identifies an invoice by this unique ID
    /// </summary>
    public required Guid UniqueId { get; set; }

    /// <summary>
    /// Records when the invoice was updated in Billwerk
    /// </summary>
    public DateTimeOffset? UpdatedInBillwerkAt { get; set; }

    /// <summary>
    /// Records who or what updated the record here in QUALARA and when 
    /// </summary>
    public ModificationInfo UpdatedInfo { get; set; } = null!;
}
