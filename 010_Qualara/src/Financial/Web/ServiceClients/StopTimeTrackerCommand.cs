using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Command that stops the time tracker picked by the required TimeTrackerId.
/// </summary>
public class StopTimeTrackerCommand : ICommand
{
    public required int TimeTrackerId { get; set; }
}
