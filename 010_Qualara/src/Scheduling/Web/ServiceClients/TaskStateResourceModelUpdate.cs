/*
 * Model update for a task state's display name in one culture; CultureName must be set when the
 * object is created, while DisplayName is wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskStateResourceModelUpdate : IModelUpdateContract<TaskStateEntity>
{
    public required string CultureName { get; set; }
    public Optional<string> DisplayName { get; set; }
}
