/*
 * Holds plan fields as read from Billwerk, using DateTime rather than DateTimeOffset for
 * timestamps.
 */
namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains plan data retrieved from Billwerk service
/// </summary>
public class BillwerkPlanDto
{
    public int Amount { get; set; }
    public DateTime Created { get; set; }
    /// <summary>
    /// Deleted and IsDeleted are separate properties; this class does not keep them consistent.
    /// </summary>
    public DateTime? Deleted { get; set; }
    public string? Description { get; set; }
    public string Handle { get; set; } = null!;
    public int IntervalLength { get; set; }
    public bool IsDeleted { get; set; }
    public string Name { get; set; } = null!;
    public string ScheduleType { get; set; } = null!;
    public string State { get; set; } = null!;
}
