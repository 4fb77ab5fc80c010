using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Scheduling.Web.ServiceClients;
/// <summary>
/// Client for the service Qualara.Scheduling.Api.CalendarTaskAsOccurrenceApiService.
/// </summary>
internal class CalendarTaskAsOccurrenceApiServiceClient :
    WebClient<ICalendarTaskAsOccurrenceApiServiceAsyncClient>,
    ICalendarTaskAsOccurrenceApiServiceAsyncClient,
    ICalendarTaskAsOccurrenceApiServiceClient
{
    /// <summary>
    /// Every client in this service area sends to the same service name, so all their calls resolve
    /// against one target in the sender's configuration.
    /// </summary>
    private const string ServiceName = "scheduling";
    /// <summary>
    /// This is the controller segment of every action posted by this class. It must match the
    /// server-side controller route, or every call here fails together.
    /// </summary>
    private const string ControllerName = "calendarTaskAsOccurrence";

    /// <summary>
    /// Initializes a new instance of the <see cref="CalendarTaskAsOccurrenceApiServiceClient" /> class. 
    /// </summary>
    /// <param name="config">Service configuration.</param>
    /// <param name="log">Logger.</param>
    /// <param name="httpSender">Service sender.</param>
    public CalendarTaskAsOccurrenceApiServiceClient(
        WebClientConfiguration config, ILog<CalendarTaskAsOccurrenceApiServiceClient> log, IHttpSender httpSender) :
        base(config, log, httpSender)
    {
    }

    /// <inheritdoc />
    public override ICalendarTaskAsOccurrenceApiServiceAsyncClient Service
        => this;
    
    /// <summary>
    /// Updates task occurrence.
    /// </summary>
    /// <param name="command">Update task occurrence command.</param>
    /// <returns>
    /// The response for:
    /// UpdateTaskOccurrenceCommand handler:<br />
    /// Modifies an existing task occurrence from <see cref="TaskOccurrence"/> record
    /// with new start, duration, description, owner, and assignee data.<br />
    /// Additionally, triggers discovery and creation of any missing delegation references
    /// for unique assignees in the occurrence.<br />
    /// On success, returns a response with task occurrence reference data;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// * ErrorCode=<c>TaskNotFound</c>, underlying task with <c>TaskOccurrence.TaskId</c> does not exist.<br />
    /// * ErrorCode=<c>TaskOccurrenceNotFound</c>, the <c>TaskOccurrence.TaskId</c> not found.<br />
    /// * ErrorCode=<c>UserDetailsNotFound</c>, the owner specified in
    /// <c>TaskOccurrenceChangeRequest.TaskOccurrenceId</c> does not exist.<br />
    /// * ErrorCode=<c>IdentityUserNotFound</c>,
    /// and in case of returned ErrorIds= (user id).
    /// the new or current value of owner of the task occurrence can not be found (exists) any more in the Identity;
    /// in Identity found <c>NotSystemUsers</c> - users that are not marked as System Users,
    /// they can not participate as task occurrence owners.<br />
    /// </returns>
    public System.Threading.Tasks.Task<Response<TaskOccurrenceReference>> UpdateTaskOccurrenceAsync(
        UpdateTaskOccurrenceCommand command)
    {
        // The action name is sent as a literal string. Renaming the server action without changing
        // it here still compiles but sends requests to a missing route.
        var task = this._httpSender.PostAsync<Response<TaskOccurrenceReference>>(
                                                                                 command, ServiceName, ControllerName, "updateTaskOccurrence");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Updates task occurrence.
    /// </summary>
    /// <param name="command">Update task occurrence command.</param>
    /// <see cref="UpdateTaskOccurrenceAsync"/>
    /// <returns></returns>
    public Response<TaskOccurrenceReference> UpdateTaskOccurrence(UpdateTaskOccurrenceCommand command)
    {
        // The blocking variant wraps the call so a transport or deserialization failure is logged
        // here before it reaches the caller. The async variant does no such logging.
        try
        {
            return this._httpSender.Post<Response<TaskOccurrenceReference>>(
                                                                                  command, ServiceName, ControllerName, "updateTaskOccurrence");
        }
        catch (System.Exception e)
        {
            // The full exception text, including its stack trace, is logged as a warning rather
            // than an error, because the caller still receives and handles the exception.
            this._log.Warn(e.ToString());
            // A bare rethrow keeps the original stack trace. Replacing it with "throw e" would
            // reset the trace to this line.
            throw;
        }
    }

}
