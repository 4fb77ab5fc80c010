/*
 * Model update for a task type that targets one UI field by its required Id, with an Optional data
 * field id, required flag and order.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class UpdateUiFieldModelUpdate : IModelUpdateContract<TaskTypeEntity>
{
    public Optional<int> DataFieldId { get; set; }
    public required int Id { get; set; }
    public Optional<bool> IsRequired { get; set; }
    public Optional<int> Order { get; set; }
}
