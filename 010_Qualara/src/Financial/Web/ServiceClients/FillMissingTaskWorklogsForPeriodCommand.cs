/*
 * Request to fill in missing worklogs for one task and user over a required date range;
 * description, start and end times in minutes, and an hour product id are optional and need not be
 * set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class FillMissingTaskWorklogsForPeriodCommand : ICommand
{
    public Optional<string> Description { get; set; }
    public Optional<int> EndTimeInMinutes { get; set; }
    public Optional<int> HourProductId { get; set; }
    public required Range<DateTimeOffset> Period { get; set; }
    public Optional<int> StartTimeInMinutes { get; set; }
    public required int TaskId { get; set; }
    public required int UserId { get; set; }
}
