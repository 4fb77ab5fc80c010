/*
 * Names a UI field by its required id, as part of a task type update list.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class DeleteUiFieldModelUpdate : IModelUpdateContract<TaskTypeEntity>
{
    public required int Id { get; set; }
}
