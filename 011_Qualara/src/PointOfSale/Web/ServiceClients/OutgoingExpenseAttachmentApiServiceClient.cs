/*
 * Client for the outgoing expense attachment operations: create, delete, get one, get a page and
 * update. Each operation is a pair of methods that post a command or request object through the
 * inherited HTTP sender with the segments pos and outgoingExpenseAttachment plus the operation
 * name, then return the sender's typed Response without inspecting it. The class holds no state.
 * Service exposes the instance itself as the async interface of the base. Synchronous methods log
 * exceptions as warnings and rethrow them, while asynchronous ones pass the task straight through.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;

internal class OutgoingExpenseAttachmentApiServiceClient : WebClient<IOutgoingExpenseAttachmentApiServiceAsyncClient>, IOutgoingExpenseAttachmentApiServiceAsyncClient, IOutgoingExpenseAttachmentApiServiceClient
{
    /// <summary>
    /// Passes all three dependencies to the base. No other setup happens here.
    /// </summary>
    public OutgoingExpenseAttachmentApiServiceClient(WebClientConfiguration config, ILog<OutgoingExpenseAttachmentApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    public override IOutgoingExpenseAttachmentApiServiceAsyncClient Service => this;

    /// <summary>
    /// Each async method in this class returns the sender's task unchanged. Awaiting it yields
    /// exactly what PostAsync produces, and any exception surfaces at the caller's await without
    /// being logged by this class.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<int>> CreateOutgoingExpenseAttachmentAsync(CreateOutgoingExpenseAttachmentCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<int>>(command, @"pos", @"outgoingExpenseAttachment", @"createOutgoingExpenseAttachment");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<int> CreateOutgoingExpenseAttachment(CreateOutgoingExpenseAttachmentCommand command)
    {
        try
        {
            // Uses the same segments as the async variant, and renaming one without the other
            // would split the pair across endpoints.
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<int>>(command, @"pos", @"outgoingExpenseAttachment", @"createOutgoingExpenseAttachment");
        }
        catch (global::System.Exception exception)
        {
            // Writes the exception's full text at warning level, and the bare throw keeps the
            // original stack trace for the caller.
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<DeleteResultCode>> DeleteOutgoingExpenseAttachmentAsync(DeleteOutgoingExpenseAttachmentCommand command)
    {
        // The delete outcome arrives as a DeleteResultCode inside the Response. This method passes
        // it through without checking it, so callers must read it themselves.
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<DeleteResultCode>>(command, @"pos", @"outgoingExpenseAttachment", @"deleteOutgoingExpenseAttachment");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<DeleteResultCode> DeleteOutgoingExpenseAttachment(DeleteOutgoingExpenseAttachmentCommand command)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<DeleteResultCode>>(command, @"pos", @"outgoingExpenseAttachment", @"deleteOutgoingExpenseAttachment");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<GetResult<OutgoingExpenseAttachment>>> GetOutgoingExpenseAttachmentAsync(GetOutgoingExpenseAttachmentRequest request)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<GetResult<OutgoingExpenseAttachment>>>(request, @"pos", @"outgoingExpenseAttachment", @"getOutgoingExpenseAttachment");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<GetResult<OutgoingExpenseAttachment>> GetOutgoingExpenseAttachment(GetOutgoingExpenseAttachmentRequest request)
    {
        try
        {
            // Get and page calls take request objects while create, delete and update take
            // commands, but all of them go through the same Post with a body object, so reads and
            // writes use the same sender call.
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<OutgoingExpenseAttachment>>>(request, @"pos", @"outgoingExpenseAttachment", @"getOutgoingExpenseAttachment");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<OutgoingExpenseAttachmentPagedResult>> GetOutgoingExpenseAttachmentPageAsync(GetOutgoingExpenseAttachmentPageRequest request)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<OutgoingExpenseAttachmentPagedResult>>(request, @"pos", @"outgoingExpenseAttachment", @"getOutgoingExpenseAttachmentPage");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<OutgoingExpenseAttachmentPagedResult> GetOutgoingExpenseAttachmentPage(GetOutgoingExpenseAttachmentPageRequest request)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<OutgoingExpenseAttachmentPagedResult>>(request, @"pos", @"outgoingExpenseAttachment", @"getOutgoingExpenseAttachmentPage");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UpdateOutgoingExpenseAttachmentAsync(UpdateOutgoingExpenseAttachmentCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"outgoingExpenseAttachment", @"updateOutgoingExpenseAttachment");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> UpdateOutgoingExpenseAttachment(UpdateOutgoingExpenseAttachmentCommand command)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"outgoingExpenseAttachment", @"updateOutgoingExpenseAttachment");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }
}
