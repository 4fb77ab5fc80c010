/*
 * Blocking call that updates one task occurrence from a command and returns a
 * TaskOccurrenceReference in a Response.
 */
#nullable enable
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public interface ICalendarTaskAsOccurrenceApiServiceClient
    {
        [PublicAPI, MustUseReturnValue]
        Response<TaskOccurrenceReference> UpdateTaskOccurrence(UpdateTaskOccurrenceCommand command);
    }
}
