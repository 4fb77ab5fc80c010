/*
 * One change to a customer's loyalty points: its kind, the point count and the creation time.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay($"{nameof(LoyaltyPointsChangeRecord)} Id={{{nameof(Id)}}}")]
public class LoyaltyPointsChangeRecord
{
    public DateTimeOffset CreatedAt { get; set; }
    public int CustomerId { get; set; }
    public int Id { get; set; }
    public LoyaltyPointsChangeRecordKind Kind { get; set; }
    public int Points { get; set; }
}
