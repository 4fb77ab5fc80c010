/*
 * Exposes the trustee operations of the security service as paired synchronous and asynchronous
 * calls. Each call posts its request through the shared HTTP sender to the route
 * security/trustee/<operation>. The asynchronous variants return the sender's task directly, so a
 * failure surfaces only when the caller awaits it and nothing is logged here. The synchronous
 * variants wrap the same post in a try/catch that logs the exception as a warning and rethrows it.
 * The Service property hands back the instance itself, so users of the base client reach these
 * methods on this object.
 */
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Implements both the async and sync trustee contracts, so one instance serves either calling
    /// style; the base class is parameterised by the async contract only.
    /// </summary>
    internal class TrusteeApiServiceClient : WebClient<ITrusteeApiServiceAsyncClient>, ITrusteeApiServiceAsyncClient, ITrusteeApiServiceClient
    {
		public TrusteeApiServiceClient(WebClientConfiguration config, ILog<TrusteeApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
            
		}
	
		/// <summary>
		/// Returns this instance, which satisfies the async contract the base class expects, so no
		/// separate service object is created.
		/// </summary>
		public override ITrusteeApiServiceAsyncClient Service 
		{
		    get { return this; }
		}
		
		
		public Task<Response<GetResult<Trustee>>> GetTrusteeAsync(GetTrusteeRequest request)
        {
            // The route segments match those in GetTrustee, so both variants reach the same
            // endpoint and differ only in how they wait.
            Task<Response<GetResult<Trustee>>> task = _httpSender.PostAsync<Response<GetResult<Trustee>>>(request, "security", "trustee", "getTrustee");
            task.ConfigureAwait(false);
            return task;
            
		}
		public Response<GetResult<Trustee>> GetTrustee(GetTrusteeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Trustee>>>(request, "security", "trustee", "getTrustee");
                
            }
            catch(Exception ex)
            {
                // Writes the full exception text, including its stack trace, at warning level
                // before the bare throw rethrows it with the original stack intact.
                _log.Warn(ex.ToString());
                throw;
            }
		}
		
		public Task<Response<IList<Trustee>>> GetTrusteesAsync(GetTrusteesRequest request)
        {
            Task<Response<IList<Trustee>>> task = _httpSender.PostAsync<Response<IList<Trustee>>>(request, "security", "trustee", "getTrustees");
            task.ConfigureAwait(false);
            return task;
            
		}
		public Response<IList<Trustee>> GetTrustees(GetTrusteesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Trustee>>>(request, "security", "trustee", "getTrustees");
                
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
		
		public Task<ResponseList<KeyedResult<int, UserOrGroup>>> GetUsersOrGroupsAsync(GetUsersOrGroupsRequest request)
        {
            // The result is a list of results keyed by int, unlike GetTrustees, which returns a
            // plain list wrapped in a Response.
            Task<ResponseList<KeyedResult<int, UserOrGroup>>> task = _httpSender.PostAsync<ResponseList<KeyedResult<int, UserOrGroup>>>(request, "security", "trustee", "getUsersOrGroups");
            task.ConfigureAwait(false);
            return task;
            
		}
		public ResponseList<KeyedResult<int, UserOrGroup>> GetUsersOrGroups(GetUsersOrGroupsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, UserOrGroup>>>(request, "security", "trustee", "getUsersOrGroups");
                
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
		
		public Task<Response<bool>> IsTrusteeNameUniqueAsync(IsTrusteeNameUniqueRequest request)
        {
            Task<Response<bool>> task = _httpSender.PostAsync<Response<bool>>(request, "security", "trustee", "isTrusteeNameUnique");
            task.ConfigureAwait(false);
            return task;
            
		}
		/// <summary>
		/// The true or false answer comes from the service; this method only relays it inside a
		/// Response.
		/// </summary>
		public Response<bool> IsTrusteeNameUnique(IsTrusteeNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "security", "trustee", "isTrusteeNameUnique");
                
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
		
		public Task<Response<List<Trustee>>> LookupTrusteesAsync(LookupTrusteesRequest request)
        {
            // The payload is typed as a concrete List, whereas GetTrustees uses IList, so the two
            // calls give callers different collection types.
            Task<Response<List<Trustee>>> task = _httpSender.PostAsync<Response<List<Trustee>>>(request, "security", "trustee", "lookupTrustees");
            task.ConfigureAwait(false);
            return task;
            
		}
		public Response<List<Trustee>> LookupTrustees(LookupTrusteesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<Trustee>>>(request, "security", "trustee", "lookupTrustees");
                
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
		}
		
    }   
}  
