using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Stores metadata and state of a subscription in Billwerk related to some product used by a <see cref="BillwerkCustomer"/>
/// </summary>
[DebuggerDisplay($"{nameof(BillwerkSubscription)} Id={{Id}}")]
public class BillwerkSubscription
{
    /// <summary>
    /// Records when the subscription was created in Billwerk.
    /// </summary>
    public DateTimeOffset? CreatedInBillwerkAt { get; set; }

    /// <summary>
    /// Records who or what created the record here in QUALARA and when
    /// </summary>
    public ModificationInfo CreatedInfo { get; set; } = null!;

    /// <summary>
    /// The customer for which the subscription was created, stored mainly for avoiding extra fetches 
    /// from Billwerk in runtime
    /// </summary>
    public required BillwerkCustomer Customer { get; set; }

    /// <summary>
    /// The unique ID of the subscription in QUALARA and Billwerk, assigned by Billwerk
    /// </summary>
    /// <remarks>
    /// Billwerk dictates subscription handle has this format
    /// <see href="https://reference.billwerk.com/reference/get_partner-companies"/>"
    /// </remarks>
    public required string Handle { get; set; }

    /// <summary>
    /// The unique ID of the subscription in QUALARA and Billwerk, assigned by Billwerk
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// A plan under which the subscription was created, stored mainly for avoiding extra fetches 
    /// from Billwerk in runtime
    /// </summary>
    public required BillwerkPlan Plan { get; set; }

    /// <summary>
    /// QUALARA identifies a subscription by this unique ID
    /// </summary>
    public required Guid UniqueId { get; set; }

    /// <summary>
    /// Records when the subscription was updated in Billwerk
    /// </summary>
    public DateTimeOffset? UpdatedInBillwerkAt { get; set; }

    /// <summary>
    /// Records who or what updated the record here in QUALARA and when 
    /// </summary>
    public ModificationInfo UpdatedInfo { get; set; } = null!;
}
