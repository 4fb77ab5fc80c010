/*
 * Client for the related-actor-field operations of the actors service: create, get and update,
 * each in an async and a synchronous form. Every call posts its request or command through the
 * inherited IHttpSender under "actors", "relatedActorField" and the operation name; only the
 * synchronous forms log failures, as warnings, before rethrowing.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
	internal class RelatedActorFieldApiServiceClient : WebClient<IRelatedActorFieldApiServiceAsyncClient>, IRelatedActorFieldApiServiceAsyncClient, IRelatedActorFieldApiServiceClient
	{
		public RelatedActorFieldApiServiceClient(WebClientConfiguration config, ILog<RelatedActorFieldApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns the instance itself as the async interface the WebClient base is typed with.
		/// </summary>
		public override IRelatedActorFieldApiServiceAsyncClient Service => this;

		/// <summary>
		/// The returned task is the sender's own; awaiting callers see any failure without a log
		/// entry from this class.
		/// </summary>
		public Task<Response<int>> CreateRelatedActorFieldAsync(CreateRelatedActorFieldCommand command)
		{
			var result = _httpSender.PostAsync<Response<int>>(command, "actors", "relatedActorField", "createRelatedActorField");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<int> CreateRelatedActorField(CreateRelatedActorFieldCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "actors", "relatedActorField", "createRelatedActorField");
			}
			catch (Exception ex)
			{
				// The warning holds the full exception text, and the bare throw passes the same
				// exception on with its stack trace intact.
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<RelatedActorField>>> GetRelatedActorFieldAsync(GetRelatedActorFieldRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<RelatedActorField>>>(request, "actors", "relatedActorField", "getRelatedActorField");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<GetResult<RelatedActorField>> GetRelatedActorField(GetRelatedActorFieldRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<RelatedActorField>>>(request, "actors", "relatedActorField", "getRelatedActorField");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Updates return Response&lt;Unit&gt;, carrying no data beyond the Response itself.
		/// </summary>
		public Task<Response<Unit>> UpdateRelatedActorFieldAsync(UpdateRelatedActorFieldCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "relatedActorField", "updateRelatedActorField");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<Unit> UpdateRelatedActorField(UpdateRelatedActorFieldCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "relatedActorField", "updateRelatedActorField");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
