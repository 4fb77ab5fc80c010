/*
 * Carries an Optional colour and state kind for a TaskStateEntity. It fits the ModelUpdates list
 * of CreateTaskStateCommand.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Color;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskStateModelUpdate : IModelUpdateContract<TaskStateEntity>
{
    public Optional<Core.Contract.Api.Color.Color> Color { get; set; }

    public Optional<TaskStateKind> StateKind { get; set; }
}
