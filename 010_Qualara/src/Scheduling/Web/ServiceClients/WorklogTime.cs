/*
 * Minutes logged on a date, with the description, the start and end times and the hour product
 * each wrapped in Optional, while Date and Minutes are plain values.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Scheduling.Web.ServiceClients;

public class WorklogTime
{
    public DateTimeOffset Date { get; set; }
    public Optional<string> Description { get; set; }
    public Optional<int> EndTimeInMinutes { get; set; }
    public Optional<int> HourProductId { get; set; }
    public int Minutes { get; set; }
    public Optional<int> StartTimeInMinutes { get; set; }
}
