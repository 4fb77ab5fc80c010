/*
 * Client for the layout-group operations of the actors service, serving both a synchronous and an
 * asynchronous interface from one class. Each operation, reads included, is sent as a POST through
 * the inherited IHttpSender with three strings: "actors", the entity and the operation name. Each
 * Async method returns the sender's task as it is, while its synchronous twin calls Post, logs any
 * exception as a warning and rethrows it. The class keeps no state of its own.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
	/// <summary>
	/// Implementing both interfaces lets one instance serve blocking and awaiting callers; the
	/// base's generic argument fixes the type that Service returns.
	/// </summary>
	internal class LayoutGroupApiServiceClient : WebClient<ILayoutGroupApiServiceAsyncClient>, ILayoutGroupApiServiceAsyncClient, ILayoutGroupApiServiceClient
	{
		public LayoutGroupApiServiceClient(WebClientConfiguration config, ILog<LayoutGroupApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// The class is its own async client, so it returns itself rather than a wrapped object.
		/// </summary>
		public override ILayoutGroupApiServiceAsyncClient Service => this;

		/// <summary>
		/// Nothing is logged on this path: a failure reaches the caller through the returned task
		/// or the call itself, unlike the synchronous twin. Keep the three strings in step with
		/// CreateLayoutGroup.
		/// </summary>
		public Task<Response<int>> CreateLayoutGroupAsync(CreateLayoutGroupCommand command)
		{
			var result = _httpSender.PostAsync<Response<int>>(command, "actors", "layoutGroup", "createLayoutGroup");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<int> CreateLayoutGroup(CreateLayoutGroupCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "actors", "layoutGroup", "createLayoutGroup");
			}
			catch (Exception ex)
			{
				// ToString puts the type, message and stack trace into the warning; the bare throw
				// then rethrows the same exception with its original stack trace.
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The group comes wrapped twice, in GetResult inside Response, so callers unwrap both
		/// levels.
		/// </summary>
		public Task<Response<GetResult<LayoutGroup>>> GetLayoutGroupBySystemNameAsync(GetLayoutGroupBySystemNameRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<LayoutGroup>>>(request, "actors", "layoutGroup", "getLayoutGroupBySystemName");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<GetResult<LayoutGroup>> GetLayoutGroupBySystemName(GetLayoutGroupBySystemNameRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<LayoutGroup>>>(request, "actors", "layoutGroup", "getLayoutGroupBySystemName");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<IList<LayoutGroup>>> GetLayoutGroupsAsync(GetLayoutGroupsRequest request)
		{
			var result = _httpSender.PostAsync<Response<IList<LayoutGroup>>>(request, "actors", "layoutGroup", "getLayoutGroups");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<IList<LayoutGroup>> GetLayoutGroups(GetLayoutGroupsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<LayoutGroup>>>(request, "actors", "layoutGroup", "getLayoutGroups");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The uniqueness answer is the bool payload carried inside the Response.
		/// </summary>
		public Task<Response<bool>> IsLayoutGroupSystemNameUniqueAsync(IsLayoutGroupSystemNameUniqueRequest request)
		{
			var result = _httpSender.PostAsync<Response<bool>>(request, "actors", "layoutGroup", "isLayoutGroupSystemNameUnique");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<bool> IsLayoutGroupSystemNameUnique(IsLayoutGroupSystemNameUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "actors", "layoutGroup", "isLayoutGroupSystemNameUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Returns EntityDescriptor entries as a concrete List rather than full LayoutGroup
		/// objects.
		/// </summary>
		public Task<Response<List<EntityDescriptor>>> LookupLayoutGroupsAsync(LookupLayoutGroupsRequest request)
		{
			var result = _httpSender.PostAsync<Response<List<EntityDescriptor>>>(request, "actors", "layoutGroup", "lookupLayoutGroups");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<List<EntityDescriptor>> LookupLayoutGroups(LookupLayoutGroupsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<List<EntityDescriptor>>>(request, "actors", "layoutGroup", "lookupLayoutGroups");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unit stands for no payload, so the Response alone tells the caller how the ordering
		/// command went.
		/// </summary>
		public Task<Response<Unit>> OrderLayoutGroupsAsync(OrderLayoutGroupsCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "layoutGroup", "orderLayoutGroups");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<Unit> OrderLayoutGroups(OrderLayoutGroupsCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "layoutGroup", "orderLayoutGroups");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> UpdateLayoutGroupAsync(UpdateLayoutGroupCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "layoutGroup", "updateLayoutGroup");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<Unit> UpdateLayoutGroup(UpdateLayoutGroupCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "layoutGroup", "updateLayoutGroup");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
