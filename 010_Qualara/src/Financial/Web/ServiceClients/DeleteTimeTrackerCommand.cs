/*
 * Request to delete one time tracker, identified only by its id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DeleteTimeTrackerCommand : ICommand
{
    public required int TimeTrackerId { get; set; }
}
