/*
 * Wraps the remote scheduling custom-field operations as client methods that all post to the
 * "schedulingCustomField" route: create, list, list types, EAV field usage, remove and update.
 * Each operation has an async method that returns the sender's task unchanged. Each also has a
 * sync method that posts, logs any exception as a warning and rethrows it. Response types are
 * fixed per operation, from an int for creation to Unit for update. This class adds no validation
 * or mapping of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Scheduling.Web.ServiceClients
{
	/// <summary>
	/// One instance implements both the async and the sync contract. Service below returns it as
	/// the async contract the WebClient base is typed on.
	/// </summary>
	class SchedulingCustomFieldApiServiceClient : WebClient<ISchedulingCustomFieldApiServiceAsyncClient>, ISchedulingCustomFieldApiServiceAsyncClient, ISchedulingCustomFieldApiServiceClient
	{
		public SchedulingCustomFieldApiServiceClient(WebClientConfiguration config, ILog<SchedulingCustomFieldApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		public override ISchedulingCustomFieldApiServiceAsyncClient Service => this;

		/// <summary>
		/// The command goes out as the POST body. The int inside the Response is passed back
		/// untouched, just as the server returned it.
		/// </summary>
		public Task<Response<int>> CreateSchedulingCustomFieldAsync(CreateSchedulingCustomFieldCommand command)
        {
			var t = _httpSender.PostAsync<Response<int>>(command, "scheduling", "schedulingCustomField", "createSchedulingCustomField");
			t.ConfigureAwait(false);
			return t;
        }

		public Response<int> CreateSchedulingCustomField(CreateSchedulingCustomFieldCommand command)
        {
			try
            {
				return _httpSender.Post<Response<int>>(command, "scheduling", "schedulingCustomField", "createSchedulingCustomField");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
        }

		/// <summary>
		/// Fields come back as IDataField interfaces inside an IList. Callers get whatever concrete
		/// types the sender produces.
		/// </summary>
		public Task<Response<IList<IDataField>>> GetSchedulingCustomFieldsAsync(GetSchedulingCustomFieldsRequest request)
        {
			var t = _httpSender.PostAsync<Response<IList<IDataField>>>(request, "scheduling", "schedulingCustomField", "getSchedulingCustomFields");
			t.ConfigureAwait(false);
			return t;
        }

		public Response<IList<IDataField>> GetSchedulingCustomFields(GetSchedulingCustomFieldsRequest request)
        {
			try
            {
				return _httpSender.Post<Response<IList<IDataField>>>(request, "scheduling", "schedulingCustomField", "getSchedulingCustomFields");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
        }

		/// <summary>
		/// Field types share the second route segment with the field operations. Only the third
		/// segment tells them apart.
		/// </summary>
		public Task<Response<IList<FieldTypeDescriptor>>> GetSchedulingCustomFieldTypesAsync(GetSchedulingCustomFieldTypesRequest request)
        {
			var t = _httpSender.PostAsync<Response<IList<FieldTypeDescriptor>>>(request, "scheduling", "schedulingCustomField", "getSchedulingCustomFieldTypes");
			t.ConfigureAwait(false);
			return t;
        }

		public Response<IList<FieldTypeDescriptor>> GetSchedulingCustomFieldTypes(GetSchedulingCustomFieldTypesRequest request)
        {
			try
            {
				return _httpSender.Post<Response<IList<FieldTypeDescriptor>>>(request, "scheduling", "schedulingCustomField", "getSchedulingCustomFieldTypes");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
        }

		/// <summary>
		/// EAV field usage is also served under "schedulingCustomField" rather than a route of its
		/// own. Moving it means changing both this method and its sync twin.
		/// </summary>
		public Task<Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>>> GetSchedulingEavFieldUsageAsync(GetSchedulingEavFieldUsageRequest request)
        {
			var t = _httpSender.PostAsync<Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>>>(request, "scheduling", "schedulingCustomField", "getSchedulingEavFieldUsage");
			t.ConfigureAwait(false);
			return t;
        }

		public Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>> GetSchedulingEavFieldUsage(GetSchedulingEavFieldUsageRequest request)
        {
			try
            {
				return _httpSender.Post<Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>>>(request, "scheduling", "schedulingCustomField", "getSchedulingEavFieldUsage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
        }

		/// <summary>
		/// The client does not inspect the DeleteResultCode inside the CommandResult. Callers must
		/// check it themselves to learn how the removal went.
		/// </summary>
		public Task<Response<CommandResult<DeleteResultCode>>> RemoveSchedulingEavFieldAsync(RemoveSchedulingEavFieldCommand command)
        {
			var t = _httpSender.PostAsync<Response<CommandResult<DeleteResultCode>>>(command, "scheduling", "schedulingCustomField", "removeSchedulingEavField");
			t.ConfigureAwait(false);
			return t;
        }

		public Response<CommandResult<DeleteResultCode>> RemoveSchedulingEavField(RemoveSchedulingEavFieldCommand command)
        {
			try
            {
				return _httpSender.Post<Response<CommandResult<DeleteResultCode>>>(command, "scheduling", "schedulingCustomField", "removeSchedulingEavField");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
        }

		/// <summary>
		/// Unit carries no value, so callers learn only what the Response wrapper itself holds.
		/// </summary>
		public Task<Response<Unit>> UpdateSchedulingCustomFieldAsync(UpdateSchedulingCustomFieldCommand command)
        {
			var t = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "schedulingCustomField", "updateSchedulingCustomField");
			t.ConfigureAwait(false);
			return t;
        }

		public Response<Unit> UpdateSchedulingCustomField(UpdateSchedulingCustomFieldCommand command)
        {
			try
            {
				return _httpSender.Post<Response<Unit>>(command, "scheduling", "schedulingCustomField", "updateSchedulingCustomField");
			}
			catch (Exception ex)
			{
				// Same rule as every sync method here: warn with the full exception text, then
				// rethrow with the original stack.
				_log.Warn(ex.ToString());
				throw;
			}
        }

	}
}
