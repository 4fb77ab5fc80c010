/*
 * Polling state: the count of failed attempts, the last delay in milliseconds if any, the next run
 * time and the timeout time.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class MobilePayPollInfo
{
    public int FailedAttemptsCount { get; set; }

    public int? LastDelayInMs { get; set; }

    public DateTimeOffset NextRunAt { get; set; }

    public DateTimeOffset TimeoutAt { get; set; }
}
