/*
 * Posts notification-action-type commands and queries to the application builder API under the
 * route segments "appBuilder" and "notificationActionType". Each operation exists as an async
 * method that returns the sender's task and as a blocking method that posts the same object to the
 * same route. The blocking form logs any exception as a warning and rethrows it unchanged. The
 * class returns itself as its async service and relies on the base class for its sender and log.
 */
#pragma warning disable
using System.Net.Http;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.ApplicationBuilder.Web.ServiceClients {
internal class NotificationActionTypeApiServiceClient: WebClient<INotificationActionTypeApiServiceAsyncClient>, INotificationActionTypeApiServiceAsyncClient, INotificationActionTypeApiServiceClient
{
/// <summary>
/// Hands the configuration, log and sender to the base class; nothing else is initialised here.
/// </summary>
public NotificationActionTypeApiServiceClient (WebClientConfiguration config, ILog<NotificationActionTypeApiServiceClient> log, IHttpSender httpSender): base (config, log, httpSender)
{
}

public override INotificationActionTypeApiServiceAsyncClient Service { get {return this;}}


/// <summary>
/// Creation returns Response&lt;int&gt;, a bare integer rather than the CreateResult used by the
/// notification-action client. Callers of the two create operations therefore read their results
/// differently.
/// </summary>
public Task<Response<int>> CreateNotificationActionTypeAsync (CreateNotificationActionTypeCommand command)
{
var task = _httpSender.PostAsync<Response<int>> (command, "appBuilder", "notificationActionType", "createNotificationActionType");
task.ConfigureAwait (false);
return task;
}

public Response<int> CreateNotificationActionType (CreateNotificationActionTypeCommand command)
{
try	
{
return _httpSender.Post<Response<int>> (command, "appBuilder", "notificationActionType", "createNotificationActionType");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
public Task<Response<GetResult<NotificationActionType>>> GetNotificationActionTypeAsync (GetNotificationActionTypeRequest request)
{
var task = _httpSender.PostAsync<Response<GetResult<NotificationActionType>>> (request, "appBuilder", "notificationActionType", "getNotificationActionType");
task.ConfigureAwait (false);
return task;
}

public Response<GetResult<NotificationActionType>> GetNotificationActionType (GetNotificationActionTypeRequest request)
{
try	
{
return _httpSender.Post<Response<GetResult<NotificationActionType>>> (request, "appBuilder", "notificationActionType", "getNotificationActionType");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
/// <summary>
/// Lookup by system name and lookup by request both yield GetResult&lt;NotificationActionType&gt;,
/// so one handler can consume either response.
/// </summary>
public Task<Response<GetResult<NotificationActionType>>> GetNotificationActionTypeBySystemNameAsync (GetNotificationActionTypeBySystemNameRequest request)
{
var task = _httpSender.PostAsync<Response<GetResult<NotificationActionType>>> (request, "appBuilder", "notificationActionType", "getNotificationActionTypeBySystemName");
task.ConfigureAwait (false);
return task;
}

public Response<GetResult<NotificationActionType>> GetNotificationActionTypeBySystemName (GetNotificationActionTypeBySystemNameRequest request)
{
try	
{
return _httpSender.Post<Response<GetResult<NotificationActionType>>> (request, "appBuilder", "notificationActionType", "getNotificationActionTypeBySystemName");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
/// <summary>
/// The list comes back as IList inside Response, and any filtering is carried by the request object
/// rather than added here.
/// </summary>
public Task<Response<IList<NotificationActionType>>> GetNotificationActionTypesAsync (GetNotificationActionTypesRequest request)
{
var task = _httpSender.PostAsync<Response<IList<NotificationActionType>>> (request, "appBuilder", "notificationActionType", "getNotificationActionTypes");
task.ConfigureAwait (false);
return task;
}

public Response<IList<NotificationActionType>> GetNotificationActionTypes (GetNotificationActionTypesRequest request)
{
try	
{
return _httpSender.Post<Response<IList<NotificationActionType>>> (request, "appBuilder", "notificationActionType", "getNotificationActionTypes");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
/// <summary>
/// An update returns Unit, so the response wrapper is the only sign of success.
/// </summary>
public Task<Response<Unit>> UpdateNotificationActionTypeAsync (UpdateNotificationActionTypeCommand command)
{
var task = _httpSender.PostAsync<Response<Unit>> (command, "appBuilder", "notificationActionType", "updateNotificationActionType");
task.ConfigureAwait (false);
return task;
}

public Response<Unit> UpdateNotificationActionType (UpdateNotificationActionTypeCommand command)
{
try	
{
return _httpSender.Post<Response<Unit>> (command, "appBuilder", "notificationActionType", "updateNotificationActionType");
}
catch (Exception ex)
{
// Writes the exception's full text, including its stack trace, at warning level before the rethrow
// below passes the same exception on to the caller.
_log.Warn (ex.ToString ());
throw;
}
}
}
} // end of  namespace Qualara.ApplicationBuilder.Web.ServiceClients

#pragma warning restore
