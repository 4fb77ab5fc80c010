/*
 * Has no members, so its type alone is the update placed in a calendar task update list.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ClearTaskRelatedActorFieldsetUpdate : IModelUpdateContract<CalendarTaskEntity>
{
}
