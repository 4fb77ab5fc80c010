/*
 * Synchronous event-log contract: a command writes a record, and two requests read back either a
 * single record's content or an EventLogRecordPageResult page.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IEventLogApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> CreateEventLogRecord(CreateEventLogRecordCommand command);

        [MustUseReturnValue]
        Response<GetResult<EventLogRecordContent>> GetEventLogRecordContent(GetEventLogRecordContentRequest request);

        [MustUseReturnValue]
        Response<EventLogRecordPageResult> GetEventLogRecordPage(GetEventLogRecordPageRequest request);
    }
}
