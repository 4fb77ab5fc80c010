/*
 * Asynchronous event-log client extending the synchronous one, so both forms must be implemented.
 * Creating a record returns Response<Unit>, while reads return either one record's content in a
 * GetResult or a page result.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IEventLogApiServiceAsyncClient : IEventLogApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> CreateEventLogRecordAsync(CreateEventLogRecordCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<EventLogRecordContent>>> GetEventLogRecordContentAsync(
            GetEventLogRecordContentRequest request);

        [MustUseReturnValue]
        Task<Response<EventLogRecordPageResult>> GetEventLogRecordPageAsync(GetEventLogRecordPageRequest request);
    }
}
