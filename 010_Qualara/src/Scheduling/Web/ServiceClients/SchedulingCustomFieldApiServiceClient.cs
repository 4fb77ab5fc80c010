/*
 * Exposes the scheduling module's custom-field operations as paired async and blocking methods on
 * one client: create, list, list types, usage lookup, removal and update. Every pair passes its
 * command or request to the injected IHttpSender with the same three route strings, the last of
 * which names the operation, and asks for the response type given as the generic argument. The
 * async form returns the sender's task as is, so faults surface only when the caller awaits it.
 * The blocking form logs any exception as a warning with its full text and rethrows it unchanged.
 * No state is kept between calls beyond the sender, log and configuration handed to the base
 * class.
 */
using System;
using System.Net.Http;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.EavFields.Entities;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Scheduling.Web.ServiceClients;

    /// <summary>
    /// Implements both the async and the blocking client interfaces, and through Service =&gt; this
    /// also acts as the async client that the base class is parameterized with.
    /// </summary>
    internal class SchedulingCustomFieldApiServiceClient : WebClient<ISchedulingCustomFieldApiServiceAsyncClient>, ISchedulingCustomFieldApiServiceAsyncClient, ISchedulingCustomFieldApiServiceClient
{
    /// <summary>
    /// The three dependencies are only forwarded to the base, which supplies the _httpSender and
    /// _log members used in every method below.
    /// </summary>
    public SchedulingCustomFieldApiServiceClient(WebClientConfiguration config, ILog<SchedulingCustomFieldApiServiceClient> log, IHttpSender httpSender)
     : base(config, log, httpSender)
    {
    }
    public override ISchedulingCustomFieldApiServiceAsyncClient Service => this;
    /// <summary>
    /// Returns a Response&lt;int&gt;. The last route string must match the one in
    /// CreateSchedulingCustomField so that both forms reach the same operation.
    /// </summary>
    public Task<Response<int>> CreateSchedulingCustomFieldAsync(CreateSchedulingCustomFieldCommand command)
    {
        Task<Response<int>> task = _httpSender.PostAsync<Response<int>>(command, "scheduling", "schedulingCustomField", "createSchedulingCustomField");
        task.ConfigureAwait(continueOnCapturedContext: false);
        return task;
    }
    public Response<int> CreateSchedulingCustomField(CreateSchedulingCustomFieldCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>(command, "scheduling", "schedulingCustomField", "createSchedulingCustomField");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Reads also go through the sender's PostAsync, with the request object as the payload
    /// argument.
    /// </summary>
    public Task<Response<IList<IDataField>>> GetSchedulingCustomFieldsAsync(GetSchedulingCustomFieldsRequest request)
    {
        Task<Response<IList<IDataField>>> task = _httpSender.PostAsync<Response<IList<IDataField>>>(request, "scheduling", "schedulingCustomField", "getSchedulingCustomFields");
        task.ConfigureAwait(continueOnCapturedContext: false);
        return task;
    }
    public Response<IList<IDataField>> GetSchedulingCustomFields(GetSchedulingCustomFieldsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<IDataField>>>(request, "scheduling", "schedulingCustomField", "getSchedulingCustomFields");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    public Task<Response<IList<FieldTypeDescriptor>>> GetSchedulingCustomFieldTypesAsync(GetSchedulingCustomFieldTypesRequest request)
    {
        Task<Response<IList<FieldTypeDescriptor>>> task = _httpSender.PostAsync<Response<IList<FieldTypeDescriptor>>>(request, "scheduling", "schedulingCustomField", "getSchedulingCustomFieldTypes");
        task.ConfigureAwait(continueOnCapturedContext: false);
        return task;
    }
    public Response<IList<FieldTypeDescriptor>> GetSchedulingCustomFieldTypes(GetSchedulingCustomFieldTypesRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<FieldTypeDescriptor>>>(request, "scheduling", "schedulingCustomField", "getSchedulingCustomFieldTypes");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// The generic argument must equal the interface's declared return type, or this method no
    /// longer satisfies ISchedulingCustomFieldApiServiceAsyncClient.
    /// </summary>
    public Task<Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>>> GetSchedulingEavFieldUsageAsync(GetSchedulingEavFieldUsageRequest request)
    {
        Task<Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>>> task = _httpSender.PostAsync<Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>>>(request, "scheduling", "schedulingCustomField", "getSchedulingEavFieldUsage");
        task.ConfigureAwait(continueOnCapturedContext: false);
        return task;
    }
    public Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>> GetSchedulingEavFieldUsage(GetSchedulingEavFieldUsageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>>>(request, "scheduling", "schedulingCustomField", "getSchedulingEavFieldUsage");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Both this method and the blocking form type the outcome as
    /// CommandResult&lt;DeleteResultCode&gt; inside the Response.
    /// </summary>
    public Task<Response<CommandResult<DeleteResultCode>>> RemoveSchedulingEavFieldAsync(RemoveSchedulingEavFieldCommand command)
    {
        Task<Response<CommandResult<DeleteResultCode>>> task = _httpSender.PostAsync<Response<CommandResult<DeleteResultCode>>>(command, "scheduling", "schedulingCustomField", "removeSchedulingEavField");
        task.ConfigureAwait(continueOnCapturedContext: false);
        return task;
    }
    public Response<CommandResult<DeleteResultCode>> RemoveSchedulingEavField(RemoveSchedulingEavFieldCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CommandResult<DeleteResultCode>>>(command, "scheduling", "schedulingCustomField", "removeSchedulingEavField");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Unit as the payload type means the response carries no value of its own to read.
    /// </summary>
    public Task<Response<Unit>> UpdateSchedulingCustomFieldAsync(UpdateSchedulingCustomFieldCommand command)
    {
        Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "schedulingCustomField", "updateSchedulingCustomField");
        task.ConfigureAwait(continueOnCapturedContext: false);
        return task;
    }
    public Response<Unit> UpdateSchedulingCustomField(UpdateSchedulingCustomFieldCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "scheduling", "schedulingCustomField", "updateSchedulingCustomField");
        }
        catch(Exception ex)
        {
            // Follows the same log-then-rethrow pattern as the other blocking methods: the warning
            // holds ex.ToString(), and throw; keeps the original stack trace.
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
