/*
 * Sends the single update of point-of-sale preferences to the API through the shared IHttpSender,
 * under the "pos" and "pointOfSalePreferences" segments. The async method returns the sender's
 * task directly. The synchronous one calls Post on the same endpoint, logs any exception as a
 * warning and rethrows it unchanged.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Net;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// Class to communicate with <see cref="PointOfSaleApi" />.  You should not use this class directly, instead use an impementation of <see cref="IPointOfSalePreferencesApiServiceAsyncClient"/> or <see cref="IPointOfSalePreferencesApiServiceClient"/>
    /// </summary>
    internal class PointOfSalePreferencesApiServiceClient : WebClient<IPointOfSalePreferencesApiServiceAsyncClient>, IPointOfSalePreferencesApiServiceAsyncClient, IPointOfSalePreferencesApiServiceClient
	{
		#region Constructors

		public PointOfSalePreferencesApiServiceClient(WebClientConfiguration config, 
			ILog<PointOfSalePreferencesApiServiceClient> log, 
			IHttpSender httpSender) 
			: base(config, log, httpSender)
		{}

		#endregion
        

        public override IPointOfSalePreferencesApiServiceAsyncClient Service
        {
            // Hands back this instance, which implements the async interface itself.
            get { return this; }
        }

        #region UpdatePointOfSalePreferences

        public Task<Response<Unit>> UpdatePointOfSalePreferencesAsync(UpdatePointOfSalePreferencesCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "pointOfSalePreferences", "updatePointOfSalePreferences");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="UpdatePointOfSalePreferencesAsync"/>
	    /// </summary>
	    public Response<Unit> UpdatePointOfSalePreferences(UpdatePointOfSalePreferencesCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "pointOfSalePreferences", "updatePointOfSalePreferences");

                return response;
            }
            catch (Exception e)
            {
                // Logging before the bare throw records the failure here, while the caller still
                // receives the original exception and stack trace.
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion
    }
}
