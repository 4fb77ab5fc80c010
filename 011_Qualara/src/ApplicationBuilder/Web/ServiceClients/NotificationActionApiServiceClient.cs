/*
 * Posts notification-action commands and queries to the application builder API under the route
 * segments "appBuilder" and "notificationAction". Each operation has an async method that returns
 * the sender's task and a blocking method that posts the same object to the same route. The
 * blocking method logs any exception's full text as a warning and rethrows it. The async methods
 * do no logging, so their failures reach callers only through the task. The instance returns
 * itself as its async service, so the async and sync interfaces are served by the same object and
 * its inherited sender.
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
internal class NotificationActionApiServiceClient: WebClient<INotificationActionApiServiceAsyncClient>, INotificationActionApiServiceAsyncClient, INotificationActionApiServiceClient
{
/// <summary>
/// Passes its dependencies straight to the base class and adds no setup of its own.
/// </summary>
public NotificationActionApiServiceClient (WebClientConfiguration config, ILog<NotificationActionApiServiceClient> log, IHttpSender httpSender): base (config, log, httpSender)
{
}

/// <summary>
/// Exposing this instance keeps the async interface bound to the methods below instead of to
/// another object.
/// </summary>
public override INotificationActionApiServiceAsyncClient Service { get {return this;}}


/// <summary>
/// Creating a single action returns a CreateResult, while the plural CreateNotificationActions
/// below returns Unit, so only the single form hands back a result object.
/// </summary>
public Task<Response<CreateResult>> CreateNotificationActionAsync (CreateNotificationActionCommand command)
{
var task = _httpSender.PostAsync<Response<CreateResult>> (command, "appBuilder", "notificationAction", "createNotificationAction");
task.ConfigureAwait (false);
return task;
}

public Response<CreateResult> CreateNotificationAction (CreateNotificationActionCommand command)
{
try	
{
return _httpSender.Post<Response<CreateResult>> (command, "appBuilder", "notificationAction", "createNotificationAction");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
/// <summary>
/// The whole batch goes out as one command in a single post, and the response carries no per-item
/// result.
/// </summary>
public Task<Response<Unit>> CreateNotificationActionsAsync (CreateNotificationActionsCommand command)
{
var task = _httpSender.PostAsync<Response<Unit>> (command, "appBuilder", "notificationAction", "createNotificationActions");
task.ConfigureAwait (false);
return task;
}

public Response<Unit> CreateNotificationActions (CreateNotificationActionsCommand command)
{
try	
{
return _httpSender.Post<Response<Unit>> (command, "appBuilder", "notificationAction", "createNotificationActions");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
/// <summary>
/// The count and the summary of incomplete notifications use separate routes and response types: a
/// plain int here and a NotificationActionsSummary below. Fetching both therefore takes two calls.
/// </summary>
public Task<Response<int>> GetIncompleteNotificationsCountAsync (GetIncompleteNotificationsCountRequest request)
{
var task = _httpSender.PostAsync<Response<int>> (request, "appBuilder", "notificationAction", "getIncompleteNotificationsCount");
task.ConfigureAwait (false);
return task;
}

public Response<int> GetIncompleteNotificationsCount (GetIncompleteNotificationsCountRequest request)
{
try	
{
return _httpSender.Post<Response<int>> (request, "appBuilder", "notificationAction", "getIncompleteNotificationsCount");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
public Task<Response<NotificationActionsSummary>> GetIncompleteNotificationsSummaryAsync (GetIncompleteNotificationsSummaryRequest request)
{
var task = _httpSender.PostAsync<Response<NotificationActionsSummary>> (request, "appBuilder", "notificationAction", "getIncompleteNotificationsSummary");
task.ConfigureAwait (false);
return task;
}

public Response<NotificationActionsSummary> GetIncompleteNotificationsSummary (GetIncompleteNotificationsSummaryRequest request)
{
try	
{
return _httpSender.Post<Response<NotificationActionsSummary>> (request, "appBuilder", "notificationAction", "getIncompleteNotificationsSummary");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
/// <summary>
/// The single action comes back wrapped in GetResult inside Response, so callers unwrap two layers
/// to reach the NotificationAction.
/// </summary>
public Task<Response<GetResult<NotificationAction>>> GetNotificationActionAsync (GetNotificationActionRequest request)
{
var task = _httpSender.PostAsync<Response<GetResult<NotificationAction>>> (request, "appBuilder", "notificationAction", "getNotificationAction");
task.ConfigureAwait (false);
return task;
}

public Response<GetResult<NotificationAction>> GetNotificationAction (GetNotificationActionRequest request)
{
try	
{
return _httpSender.Post<Response<GetResult<NotificationAction>>> (request, "appBuilder", "notificationAction", "getNotificationAction");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
public Task<Response<NotificationActionPageResult>> GetNotificationActionsPageAsync (GetNotificationActionsPageRequest request)
{
var task = _httpSender.PostAsync<Response<NotificationActionPageResult>> (request, "appBuilder", "notificationAction", "getNotificationActionsPage");
task.ConfigureAwait (false);
return task;
}

public Response<NotificationActionPageResult> GetNotificationActionsPage (GetNotificationActionsPageRequest request)
{
try	
{
return _httpSender.Post<Response<NotificationActionPageResult>> (request, "appBuilder", "notificationAction", "getNotificationActionsPage");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
/// <summary>
/// Completion has two routes. This one is driven by an entity-change command, and the next one by a
/// command for several actions. Both return Unit, so neither reports which actions changed.
/// </summary>
public Task<Response<Unit>> MarkNotificationActionCompletedByEntityChangeAsync (MarkNotificationActionCompletedByEntityChangeCommand command)
{
var task = _httpSender.PostAsync<Response<Unit>> (command, "appBuilder", "notificationAction", "markNotificationActionCompletedByEntityChange");
task.ConfigureAwait (false);
return task;
}

public Response<Unit> MarkNotificationActionCompletedByEntityChange (MarkNotificationActionCompletedByEntityChangeCommand command)
{
try	
{
return _httpSender.Post<Response<Unit>> (command, "appBuilder", "notificationAction", "markNotificationActionCompletedByEntityChange");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
public Task<Response<Unit>> MarkNotificationActionsCompletedAsync (MarkNotificationActionsCompletedCommand command)
{
var task = _httpSender.PostAsync<Response<Unit>> (command, "appBuilder", "notificationAction", "markNotificationActionsCompleted");
task.ConfigureAwait (false);
return task;
}

public Response<Unit> MarkNotificationActionsCompleted (MarkNotificationActionsCompletedCommand command)
{
try	
{
return _httpSender.Post<Response<Unit>> (command, "appBuilder", "notificationAction", "markNotificationActionsCompleted");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
/// <summary>
/// The new activation dates travel inside the command; this client sends it without checking or
/// changing them.
/// </summary>
public Task<Response<Unit>> UpdateNotificationActionActivationDatesAsync (UpdateNotificationActionActivationDatesCommand command)
{
var task = _httpSender.PostAsync<Response<Unit>> (command, "appBuilder", "notificationAction", "updateNotificationActionActivationDates");
task.ConfigureAwait (false);
return task;
}

public Response<Unit> UpdateNotificationActionActivationDates (UpdateNotificationActionActivationDatesCommand command)
{
try	
{
return _httpSender.Post<Response<Unit>> (command, "appBuilder", "notificationAction", "updateNotificationActionActivationDates");
}
catch (Exception ex)
{
// Rethrowing with a bare throw keeps the original stack trace after the warning is written.
_log.Warn (ex.ToString ());
throw;
}
}
}
} // end of  namespace Qualara.ApplicationBuilder.Web.ServiceClients

#pragma warning restore
