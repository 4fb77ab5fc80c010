/*
 * Request for creating worklogs on a task for a user across a DateTimeOffset range. TaskId,
 * UserId, Minutes, Period and OnlyWorkDays are required. Start and end times in minutes, hour
 * product and description are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public partial class CreateTaskWorklogsForPeriodCommand : ICommand
{
    public Optional<string> Description { get; set; }

    public Optional<int> EndTimeInMinutes { get; set; }

    public Optional<int> HourProductId { get; set; }

    public required int Minutes { get; set; }

    public required bool OnlyWorkDays { get; set; }

    public required Range<DateTimeOffset> Period { get; set; }

    public Optional<int> StartTimeInMinutes { get; set; }

    public required int TaskId { get; set; }

    public required int UserId { get; set; }
}
