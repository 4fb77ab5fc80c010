using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Command that starts the time tracker picked by the required TimeTrackerId.
/// </summary>
public class StartTimeTrackerCommand : ICommand
{
    public required int TimeTrackerId { get; set; }
}
