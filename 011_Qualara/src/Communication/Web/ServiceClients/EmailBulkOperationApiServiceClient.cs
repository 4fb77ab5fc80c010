/*
 * Forwards email bulk-operation calls to a remote service over HTTP, each in a task-returning and
 * a blocking form. Every method passes its command or request to the shared IHttpSender, together
 * with the segments "communication" and "emailBulkOperation" and an operation name, and returns
 * the deserialized Response. Blocking methods log the exception text as a warning and rethrow it;
 * task-returning ones return the sender's task untouched.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

#nullable enable

using System;
using System.Threading.Tasks;


namespace Qualara.Communication.Web.ServiceClients
{
/// <summary>
/// One instance serves both the async and the blocking bulk-operation interfaces, and the base
/// class is typed on the async one.
/// </summary>
internal class EmailBulkOperationApiServiceClient : WebClient<IEmailBulkOperationApiServiceAsyncClient>, IEmailBulkOperationApiServiceAsyncClient, IEmailBulkOperationApiServiceClient
{
    public EmailBulkOperationApiServiceClient(WebClientConfiguration config,
        ILog<EmailBulkOperationApiServiceClient> log,
        IHttpSender httpSender
    ) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this object as the async interface that the base class's Service member requires.
    /// </summary>
    public override IEmailBulkOperationApiServiceAsyncClient Service => this;

    /// <summary>
    /// Posts the cancel command to cancelEmailBulkOperation and reads a CancelBulkOperationResult
    /// from the reply.
    /// </summary>
    public Task<Response<CancelBulkOperationResult>> CancelEmailBulkOperationAsync(CancelEmailBulkOperationCommand command)
    {
        Task<Response<CancelBulkOperationResult>> result = _httpSender.PostAsync<Response<CancelBulkOperationResult>>(command, "communication", "emailBulkOperation", "cancelEmailBulkOperation");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<CancelBulkOperationResult> CancelEmailBulkOperation(CancelEmailBulkOperationCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CancelBulkOperationResult>>(command, "communication", "emailBulkOperation", "cancelEmailBulkOperation");
        }
        catch(Exception ex)
        {
            // Logs the exception's full text, then the bare throw rethrows it with its original
            // stack trace for the caller.
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Both create operations share CreateBulkOperationResult as their reply type and differ only
    /// in command type and operation name.
    /// </summary>
    public Task<Response<CreateBulkOperationResult>> CreateScheduleResendEmailBulkOperationAsync(CreateScheduleResendEmailBulkOperationCommand command)
    {
        Task<Response<CreateBulkOperationResult>> result = _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "communication", "emailBulkOperation", "createScheduleResendEmailBulkOperation");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<CreateBulkOperationResult> CreateScheduleResendEmailBulkOperation(CreateScheduleResendEmailBulkOperationCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "communication", "emailBulkOperation", "createScheduleResendEmailBulkOperation");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<CreateBulkOperationResult>> CreateSetSenderEmailBulkOperationAsync(CreateSetSenderEmailBulkOperationCommand command)
    {
        Task<Response<CreateBulkOperationResult>> result = _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "communication", "emailBulkOperation", "createSetSenderEmailBulkOperation");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<CreateBulkOperationResult> CreateSetSenderEmailBulkOperation(CreateSetSenderEmailBulkOperationCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "communication", "emailBulkOperation", "createSetSenderEmailBulkOperation");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The status lookup takes a request rather than a command but still goes through Post. The
    /// BulkOperationStatus arrives wrapped in GetResult and then in Response.
    /// </summary>
    public Task<Response<GetResult<BulkOperationStatus>>> GetEmailBulkOperationStatusAsync(GetEmailBulkOperationStatusRequest request)
    {
        Task<Response<GetResult<BulkOperationStatus>>> result = _httpSender.PostAsync<Response<GetResult<BulkOperationStatus>>>(request, "communication", "emailBulkOperation", "getEmailBulkOperationStatus");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Blocking status lookup; a failure is logged before it is rethrown.
    /// </summary>
    public Response<GetResult<BulkOperationStatus>> GetEmailBulkOperationStatus(GetEmailBulkOperationStatusRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<BulkOperationStatus>>>(request, "communication", "emailBulkOperation", "getEmailBulkOperationStatus");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }


} // class EmailBulkOperationApiServiceClient

} // namespace Qualara.Communication.Web.ServiceClients
