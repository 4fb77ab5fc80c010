using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Subscription must be a subscription to a plan
/// </summary>
[DebuggerDisplay($"{nameof(BillwerkPlan)} Id={{Id}}")]
public class BillwerkPlan
{
    /// <summary>
    /// The amount that a subscription under this plan will pay every billing period,
    /// e.g. monthly. To charge other amounts, use invoices and invoice lines.
    /// See https://reference.billwerk.com/reference/post_partner-plans.
    /// </summary>
    public decimal Amount { get; set; }

    /// <summary>
    /// Records when the plan was created in Billwerk.
    /// </summary>
    public DateTimeOffset? CreatedInBillwerkAt { get; set; }

    /// <summary>
    /// Records who or what created the record here in QUALARA and when
    /// </summary>
    public ModificationInfo CreatedInfo { get; set; } = null!;

    /// <summary>
    /// The unique ID of the record, assigned by Billwerk
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// This name will be shown in the Billwerk merchant portal, 
    /// and to the consumer during the subscription approval flow
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// QUALARA identifies a plan by this unique ID
    /// </summary>
    public required Guid UniqueId { get; set; }

    /// <summary>
    /// Records when the plan was updated in Billwerk
    /// </summary>
    public DateTimeOffset? UpdatedInBillwerkAt { get; set; }

    /// <summary>
    /// Records who or what updated the record here in QUALARA and when 
    /// </summary>
    public ModificationInfo UpdatedInfo { get; set; } = null!;
}
