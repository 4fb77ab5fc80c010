/*
 * Has no result contract and no entity id. It carries two Optional lists: one of ordered user ids
 * and one of option updates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdateTaskAssigneeOptionsCommand
    : ICommand,
      IRequest,
      IPolymorphicModel
{
    public Optional<IList<int>> OrderedUserIds { get; set; }
    public Optional<IList<ITaskAssigneeOptionUpdate>> Updates { get; set; }
}
