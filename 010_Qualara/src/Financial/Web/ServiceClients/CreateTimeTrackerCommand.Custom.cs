/*
 * Request for creating a user's time tracker. ModelUpdates is required and gets no default list.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public partial class CreateTimeTrackerCommand : ICommand
{
    public required IList<IModelUpdateContract<TimeTracker>> ModelUpdates { get; set; }

    public required int UserId { get; set; }
}
