/*
 * Posts event-log commands and queries to the application builder API under the route segments
 * "appBuilder" and "eventLog", with one async method and one blocking method per operation. The
 * async methods hand back the sender's task directly. The blocking ones log the full text of any
 * exception as a warning and then rethrow it unchanged. The instance serves as its own async
 * service through the overridden Service property.
 */
#pragma warning disable
using System.Net.Http;
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.ApplicationBuilder.Web.ServiceClients {
internal class EventLogApiServiceClient: WebClient<IEventLogApiServiceAsyncClient>, IEventLogApiServiceAsyncClient, IEventLogApiServiceClient
{
public EventLogApiServiceClient (WebClientConfiguration config, ILog<EventLogApiServiceClient> log, IHttpSender httpSender): base (config, log, httpSender)
{
}

public override IEventLogApiServiceAsyncClient Service { get {return this;}}


/// <summary>
/// Response&lt;Unit&gt; carries no result value, so callers learn of success only from the response
/// wrapper itself.
/// </summary>
public Task<Response<Unit>> CreateEventLogRecordAsync (CreateEventLogRecordCommand command)
{
var task = _httpSender.PostAsync<Response<Unit>> (command, "appBuilder", "eventLog", "createEventLogRecord");
task.ConfigureAwait (false);
return task;
}

public Response<Unit> CreateEventLogRecord (CreateEventLogRecordCommand command)
{
try	
{
return _httpSender.Post<Response<Unit>> (command, "appBuilder", "eventLog", "createEventLogRecord");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
public Task<Response<GetResult<EventLogRecordContent>>> GetEventLogRecordContentAsync (GetEventLogRecordContentRequest request)
{
var task = _httpSender.PostAsync<Response<GetResult<EventLogRecordContent>>> (request, "appBuilder", "eventLog", "getEventLogRecordContent");
task.ConfigureAwait (false);
return task;
}

public Response<GetResult<EventLogRecordContent>> GetEventLogRecordContent (GetEventLogRecordContentRequest request)
{
try	
{
return _httpSender.Post<Response<GetResult<EventLogRecordContent>>> (request, "appBuilder", "eventLog", "getEventLogRecordContent");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
/// <summary>
/// Any paging parameters travel inside the request object; this client adds nothing to them and
/// returns the page result as the sender yields it.
/// </summary>
public Task<Response<EventLogRecordPageResult>> GetEventLogRecordPageAsync (GetEventLogRecordPageRequest request)
{
var task = _httpSender.PostAsync<Response<EventLogRecordPageResult>> (request, "appBuilder", "eventLog", "getEventLogRecordPage");
task.ConfigureAwait (false);
return task;
}

public Response<EventLogRecordPageResult> GetEventLogRecordPage (GetEventLogRecordPageRequest request)
{
try	
{
return _httpSender.Post<Response<EventLogRecordPageResult>> (request, "appBuilder", "eventLog", "getEventLogRecordPage");
}
catch (Exception ex)
{
// The exception is logged before the rethrow so the failure is recorded even when the caller
// catches and handles it.
_log.Warn (ex.ToString ());
throw;
}
}
}
} // end of  namespace Qualara.ApplicationBuilder.Web.ServiceClients

#pragma warning restore
