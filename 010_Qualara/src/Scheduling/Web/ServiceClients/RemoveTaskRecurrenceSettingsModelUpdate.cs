/*
 * Model update with no members, declared as an IModelUpdateContract for both
 * IHasRecurrenceSettings and CalendarTaskEntity.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class RemoveTaskRecurrenceSettingsModelUpdate : IModelUpdateContract<IHasRecurrenceSettings>, IModelUpdateContract<CalendarTaskEntity>
    {
    }
}
