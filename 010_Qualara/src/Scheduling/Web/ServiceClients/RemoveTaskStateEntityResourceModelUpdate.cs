/*
 * Model update on TaskStateEntity that carries a single required integer id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class RemoveTaskStateEntityResourceModelUpdate : IModelUpdateContract<TaskStateEntity>
    {
        public required int Id { get; set; }
    }
}
