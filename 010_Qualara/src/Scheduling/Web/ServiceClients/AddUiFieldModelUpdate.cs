/*
 * Model update for a task type that adds a data field, with a required flag and an order.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class AddUiFieldModelUpdate : IModelUpdateContract<TaskTypeEntity>
    {
        public required int DataFieldId { get; set; }

        public required bool IsRequired { get; set; }

        public required int Order { get; set; }
    }
}
