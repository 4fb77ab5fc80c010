using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Payments.Web.ServiceClients
{
    /// <summary>
    /// Client for consuming VippsMerchantCallbackQr API services
    /// </summary>
    internal class VippsMerchantCallbackQrApiServiceClient : WebClient<IVippsMerchantCallbackQrApiServiceAsyncClient>, IVippsMerchantCallbackQrApiServiceAsyncClient, IVippsMerchantCallbackQrApiServiceClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VippsMerchantCallbackQrApiServiceClient"/> class
        /// </summary>
        /// <param name="config">Web client configuration</param>
        /// <param name="log">Logger</param>
        /// <param name="httpSender">HTTP sender</param>
        public VippsMerchantCallbackQrApiServiceClient(WebClientConfiguration config, ILog<VippsMerchantCallbackQrApiServiceClient> log, IHttpSender httpSender) 
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service interface of VippsMerchantCallbackQr API
        /// </summary>
        public override IVippsMerchantCallbackQrApiServiceAsyncClient Service => this;

        /// <summary>
        /// Converts mobile pay beacon to vipps merchant callback qr
        /// </summary>
        /// <param name="command">Conversion data</param>
        public Task<Response<CreateResult>> ConvertMobilePayBeaconToVippsMerchantCallbackQrAsync(ConvertMobilePayBeaconToVippsMerchantCallbackQrCommand command)
        {
            // Every call, reads included, goes out as a POST with the command as the body. The
            // three strings are route segments: the service area, the controller and the action
            // name. An action string must match the server's action exactly, so renaming a method
            // here leaves the route unchanged.
            var response = _httpSender.PostAsync<Response<CreateResult>>(command, "payments", "vippsMerchantCallbackQr", "convertMobilePayBeaconToVippsMerchantCallbackQr");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Converts mobile pay beacon to vipps merchant callback qr synchronously
        /// </summary>
        /// <param name="command">Conversion data</param>
        public Response<CreateResult> ConvertMobilePayBeaconToVippsMerchantCallbackQr(ConvertMobilePayBeaconToVippsMerchantCallbackQrCommand command)
        {
            // The blocking form wraps the call so a failure is logged before it reaches the
            // caller. The non-blocking form has no such wrapper, so its failures arrive only
            // through the returned task and are not logged in this class.
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "payments", "vippsMerchantCallbackQr", "convertMobilePayBeaconToVippsMerchantCallbackQr");
            }
            catch (Exception ex)
            {
                // ToString writes the type, message, inner exceptions and stack trace, so the log
                // keeps the whole chain and not just the top message.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace. The
                // caller still sees the failure; logging here does not swallow it.
                throw;
            }
        }

        /// <summary>
        /// Creates vipps merchant callback qr
        /// </summary>
        /// <param name="command">Create data</param>
        public Task<Response<CreateResult>> CreateVippsMerchantCallbackQrAsync(CreateVippsMerchantCallbackQrCommand command)
        {
            // Same route shape as the conversion call: payments, vippsMerchantCallbackQr, then the
            // action name.
            var response = _httpSender.PostAsync<Response<CreateResult>>(command, "payments", "vippsMerchantCallbackQr", "createVippsMerchantCallbackQr");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Creates vipps merchant callback qr synchronously
        /// </summary>
        /// <param name="command">Create data</param>
        public Response<CreateResult> CreateVippsMerchantCallbackQr(CreateVippsMerchantCallbackQrCommand command)
        {
            try
            {
                // Returns the same response type as the async create, so callers can switch
                // between the two forms without changing how they read the result.
                return _httpSender.Post<Response<CreateResult>>(command, "payments", "vippsMerchantCallbackQr", "createVippsMerchantCallbackQr");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Deletes vipps merchant callback qr
        /// </summary>
        /// <param name="command">Delete data</param>
        public Task<Response<Unit>> DeleteVippsMerchantCallbackQrAsync(DeleteVippsMerchantCallbackQrCommand command)
        {
            // The result is Unit, so the response carries only its status and no payload. Sales
            // units and integrations return a DeleteResultCode instead.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "payments", "vippsMerchantCallbackQr", "deleteVippsMerchantCallbackQr");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Deletes vipps merchant callback qr synchronously
        /// </summary>
        /// <param name="command">Delete data</param>
        public Response<Unit> DeleteVippsMerchantCallbackQr(DeleteVippsMerchantCallbackQrCommand command)
        {
            try
            {
                // A delete goes through POST like every other action, not through the HTTP DELETE
                // verb.
                return _httpSender.Post<Response<Unit>>(command, "payments", "vippsMerchantCallbackQr", "deleteVippsMerchantCallbackQr");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets vipps merchant callback qr
        /// </summary>
        /// <param name="request">Request data</param>
        public Task<Response<GetResult<VippsMerchantCallbackQr>>> GetVippsMerchantCallbackQrAsync(GetVippsMerchantCallbackQrRequest request)
        {
            // A lookup sends the request object as a POST body rather than as query parameters.
            var response = _httpSender.PostAsync<Response<GetResult<VippsMerchantCallbackQr>>>(request, "payments", "vippsMerchantCallbackQr", "getVippsMerchantCallbackQr");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets vipps merchant callback qr synchronously
        /// </summary>
        /// <param name="request">Request data</param>
        public Response<GetResult<VippsMerchantCallbackQr>> GetVippsMerchantCallbackQr(GetVippsMerchantCallbackQrRequest request)
        {
            try
            {
                // Same action as the async form; both must name getVippsMerchantCallbackQr or they
                // reach different endpoints.
                return _httpSender.Post<Response<GetResult<VippsMerchantCallbackQr>>>(request, "payments", "vippsMerchantCallbackQr", "getVippsMerchantCallbackQr");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets vipps merchant callback qr by global id
        /// </summary>
        /// <param name="request">Request data</param>
        public Task<Response<GetResult<VippsMerchantCallbackQr>>> GetVippsMerchantCallbackQrByGlobalIdAsync(GetVippsMerchantCallbackQrByGlobalIdRequest request)
        {
            // A separate action from the plain get. It selects by global id, but the result has
            // the same type, so callers handle both alike.
            var response = _httpSender.PostAsync<Response<GetResult<VippsMerchantCallbackQr>>>(request, "payments", "vippsMerchantCallbackQr", "getVippsMerchantCallbackQrByGlobalId");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets vipps merchant callback qr by global id synchronously
        /// </summary>
        /// <param name="request">Request data</param>
        public Response<GetResult<VippsMerchantCallbackQr>> GetVippsMerchantCallbackQrByGlobalId(GetVippsMerchantCallbackQrByGlobalIdRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<VippsMerchantCallbackQr>>>(request, "payments", "vippsMerchantCallbackQr", "getVippsMerchantCallbackQrByGlobalId");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets vipps merchant callback qrs
        /// </summary>
        /// <param name="request">Request data</param>
        public Task<Response<GetListResult<VippsMerchantCallbackQr>>> GetVippsMerchantCallbackQrsAsync(GetVippsMerchantCallbackQrsRequest request)
        {
            // The list result wraps the items, so an empty match arrives as an empty list inside a
            // response rather than as a failure.
            var response = _httpSender.PostAsync<Response<GetListResult<VippsMerchantCallbackQr>>>(request, "payments", "vippsMerchantCallbackQr", "getVippsMerchantCallbackQrs");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets vipps merchant callback qrs synchronously
        /// </summary>
        /// <param name="request">Request data</param>
        public Response<GetListResult<VippsMerchantCallbackQr>> GetVippsMerchantCallbackQrs(GetVippsMerchantCallbackQrsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<VippsMerchantCallbackQr>>>(request, "payments", "vippsMerchantCallbackQr", "getVippsMerchantCallbackQrs");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Requests merchant callback qr checkin
        /// </summary>
        /// <param name="command">Checkin data</param>
        public Task<Response<Unit>> RequestMerchantCallbackQrCheckinAsync(RequestMerchantCallbackQrCheckinCommand command)
        {
            // Only asks the service to perform the check-in. The Unit result carries no outcome
            // beyond the response status.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "payments", "vippsMerchantCallbackQr", "requestMerchantCallbackQrCheckin");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Requests merchant callback qr checkin synchronously
        /// </summary>
        /// <param name="command">Checkin data</param>
        public Response<Unit> RequestMerchantCallbackQrCheckin(RequestMerchantCallbackQrCheckinCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "payments", "vippsMerchantCallbackQr", "requestMerchantCallbackQrCheckin");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Synchronizes vipps merchant callback qrs
        /// </summary>
        /// <param name="command">Sync data</param>
        public Task<Response<Unit>> SyncVippsMerchantCallbackQrsAsync(SyncVippsMerchantCallbackQrsCommand command)
        {
            // The sync command returns Unit, so which items changed is not reported back to the
            // caller.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "payments", "vippsMerchantCallbackQr", "syncVippsMerchantCallbackQrs");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Synchronizes vipps merchant callback qrs synchronously
        /// </summary>
        /// <param name="command">Sync data</param>
        public Response<Unit> SyncVippsMerchantCallbackQrs(SyncVippsMerchantCallbackQrsCommand command)
        {
            try
            {
                // The blocking sync holds the calling thread for the whole server-side operation.
                return _httpSender.Post<Response<Unit>>(command, "payments", "vippsMerchantCallbackQr", "syncVippsMerchantCallbackQrs");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
