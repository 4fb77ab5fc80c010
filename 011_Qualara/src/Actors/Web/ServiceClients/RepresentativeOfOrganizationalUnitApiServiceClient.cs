/*
 * Sends four read-and-mark operations about representatives of organizational units as HTTP POSTs.
 * They go through the base class's IHttpSender under the segments "actors" and
 * "representativeOfOrganizationalUnit", followed by the operation name. Each operation has an
 * async form, which returns the sender's task unawaited with no logging, and a sync form. The sync
 * form blocks on Post and logs any exception as a warning before rethrowing it. The async and sync
 * forms of each operation use identical segment names.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
	/// <summary>
	/// A single instance serves both interfaces, and Service returns it as the async one.
	/// </summary>
	internal class RepresentativeOfOrganizationalUnitApiServiceClient : WebClient<IRepresentativeOfOrganizationalUnitApiServiceAsyncClient>, IRepresentativeOfOrganizationalUnitApiServiceAsyncClient, IRepresentativeOfOrganizationalUnitApiServiceClient
	{
		public RepresentativeOfOrganizationalUnitApiServiceClient(WebClientConfiguration config, ILog<RepresentativeOfOrganizationalUnitApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		public override IRepresentativeOfOrganizationalUnitApiServiceAsyncClient Service => this;


		#region IRepresentativeOfOrganizationalUnitApiServiceAsyncClient
		/// <summary>
		/// The list comes back wrapped in Response&lt;IList&lt;Actor&gt;&gt;, while the single
		/// lookup below uses GetResult&lt;Actor&gt;. Keep each async type identical to its sync
		/// counterpart.
		/// </summary>
		public Task<Response<IList<Actor>>> GetAllRepresentativesOfOrganizationalUnitAsync(GetAllRepresentativesOfOrganizationalUnitRequest request)
		{
			var task = _httpSender.PostAsync<Response<IList<Actor>>>(request, "actors", "representativeOfOrganizationalUnit", "getAllRepresentativesOfOrganizationalUnit");
			task.ConfigureAwait(false);
			return task;
		}

		public Task<Response<GetResult<Actor>>> GetRepresentativeOfOrganizationalUnitAsync(GetRepresentativeOfOrganizationalUnitRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<Actor>>>(request, "actors", "representativeOfOrganizationalUnit", "getRepresentativeOfOrganizationalUnit");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// The existence check is answered by the remote side, and nothing here caches the bool. A
		/// later call can therefore give a different answer.
		/// </summary>
		public Task<Response<bool>> IsRepresentativeOfOrganizationalUnitExistsAsync(IsRepresentativeOfOrganizationalUnitExistsRequest request)
		{
			var task = _httpSender.PostAsync<Response<bool>>(request, "actors", "representativeOfOrganizationalUnit", "isRepresentativeOfOrganizationalUnitExists");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Unlike the three methods above, this one sends a command object. The response type is
		/// MarkRepresentativeDefaultResult, not Unit.
		/// </summary>
		public Task<Response<MarkRepresentativeDefaultResult>> MarkRepresentativeDefaultAsync(MarkRepresentativeDefaultCommand command)
		{
			var task = _httpSender.PostAsync<Response<MarkRepresentativeDefaultResult>>(command, "actors", "representativeOfOrganizationalUnit", "markRepresentativeDefault");
			task.ConfigureAwait(false);
			return task;
		}
		#endregion

		#region IRepresentativeOfOrganizationalUnitApiServiceClient

		/// <summary>
		/// The sync forms add a try/catch only for logging. The rethrow keeps the original
		/// exception and stack trace for the caller.
		/// </summary>
		public Response<IList<Actor>> GetAllRepresentativesOfOrganizationalUnit(GetAllRepresentativesOfOrganizationalUnitRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<Actor>>>(request, "actors", "representativeOfOrganizationalUnit", "getAllRepresentativesOfOrganizationalUnit");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<GetResult<Actor>> GetRepresentativeOfOrganizationalUnit(GetRepresentativeOfOrganizationalUnitRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<Actor>>>(request, "actors", "representativeOfOrganizationalUnit", "getRepresentativeOfOrganizationalUnit");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<bool> IsRepresentativeOfOrganizationalUnitExists(IsRepresentativeOfOrganizationalUnitExistsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "actors", "representativeOfOrganizationalUnit", "isRepresentativeOfOrganizationalUnitExists");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<MarkRepresentativeDefaultResult> MarkRepresentativeDefault(MarkRepresentativeDefaultCommand command)
		{
			try
			{
				return _httpSender.Post<Response<MarkRepresentativeDefaultResult>>(command, "actors", "representativeOfOrganizationalUnit", "markRepresentativeDefault");
			}
			catch (System.Exception ex)
			{
				// The full exception text, including inner exceptions and the stack, goes to the
				// log at warning level.
				_log.Warn(ex.ToString());
				throw;
			}
		}
		#endregion
	}
}
