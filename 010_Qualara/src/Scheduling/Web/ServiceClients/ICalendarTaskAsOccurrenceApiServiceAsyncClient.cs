/*
 * Awaitable form of the task occurrence update. It takes the same command as the synchronous call
 * and yields its TaskOccurrenceReference inside a Task.
 */
#nullable enable
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public interface ICalendarTaskAsOccurrenceApiServiceAsyncClient: ICalendarTaskAsOccurrenceApiServiceClient
    {
        [PublicAPI, MustUseReturnValue]
        Task<Response<TaskOccurrenceReference>> UpdateTaskOccurrenceAsync(UpdateTaskOccurrenceCommand command);
    }
}
