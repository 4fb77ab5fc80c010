/*
 * Calls the feature endpoints of the app builder API over HTTP to create a feature group, list all
 * features, and update a feature or a feature group. Each of the four operations has two methods.
 * The async one returns the sender's task directly, and the blocking one wraps the same post in a
 * log-and-rethrow block. Every call posts its command or request object with the same first two
 * endpoint strings and a name for the operation.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
	internal class FeatureApiServiceClient : WebClient<IFeatureApiServiceAsyncClient>, IFeatureApiServiceAsyncClient, IFeatureApiServiceClient
	{
		public FeatureApiServiceClient(WebClientConfiguration config, ILog<FeatureApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returning this lets the base client expose the class itself as its async service
		/// interface.
		/// </summary>
		public override IFeatureApiServiceAsyncClient Service { get { return this; } }

		public Task<Response<int>> CreateFeatureGroupAsync(CreateFeatureGroupCommand command)
		{
			var serviceCallResult = _httpSender.PostAsync<Response<int>>(command, "appBuilder", "feature", "createFeatureGroup");
			serviceCallResult.ConfigureAwait(false);
			return serviceCallResult;
		}

		public Response<int> CreateFeatureGroup(CreateFeatureGroupCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "appBuilder", "feature", "createFeatureGroup");
			}
			catch (Exception ex)
			{
				// On failure the exception text is logged as a warning and the same exception is
				// rethrown, so callers still see the original stack trace.
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Listing is sent as a POST that carries the request object, not as a GET.
		/// </summary>
		public Task<Response<IList<Feature>>> GetAllFeaturesAsync(GetAllFeaturesRequest request)
		{
			var serviceCallResult = _httpSender.PostAsync<Response<IList<Feature>>>(request, "appBuilder", "feature", "getAllFeatures");
			serviceCallResult.ConfigureAwait(false);
			return serviceCallResult;
		}

		public Response<IList<Feature>> GetAllFeatures(GetAllFeaturesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<Feature>>>(request, "appBuilder", "feature", "getAllFeatures");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The update calls are typed Response&lt;Unit&gt;, so no payload comes back beyond the
		/// response envelope.
		/// </summary>
		public Task<Response<Unit>> UpdateFeatureAsync(UpdateFeatureCommand command)
		{
			var serviceCallResult = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "feature", "updateFeature");
			serviceCallResult.ConfigureAwait(false);
			return serviceCallResult;
		}

		public Response<Unit> UpdateFeature(UpdateFeatureCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "appBuilder", "feature", "updateFeature");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> UpdateFeatureGroupAsync(UpdateFeatureGroupCommand command)
		{
			var serviceCallResult = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "feature", "updateFeatureGroup");
			serviceCallResult.ConfigureAwait(false);
			return serviceCallResult;
		}

		public Response<Unit> UpdateFeatureGroup(UpdateFeatureGroupCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "appBuilder", "feature", "updateFeatureGroup");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
