using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Payments.Web.ServiceClients
{
    /// <summary>
    /// Client for consuming VippsSalesUnit API services
    /// </summary>
    internal class VippsSalesUnitApiServiceClient : WebClient<IVippsSalesUnitApiServiceAsyncClient>, IVippsSalesUnitApiServiceAsyncClient, IVippsSalesUnitApiServiceClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VippsSalesUnitApiServiceClient"/> class
        /// </summary>
        /// <param name="config">Web client configuration</param>
        /// <param name="log">Logger</param>
        /// <param name="httpSender">HTTP sender</param>
        public VippsSalesUnitApiServiceClient(WebClientConfiguration config, ILog<VippsSalesUnitApiServiceClient> log, IHttpSender httpSender) 
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service interface of VippsSalesUnit API
        /// </summary>
        public override IVippsSalesUnitApiServiceAsyncClient Service => this;

        /// <summary>
        /// Creates vipps sales unit
        /// </summary>
        /// <param name="command">Create data</param>
        public Task<Response<CreateResult>> CreateVippsSalesUnitAsync(CreateVippsSalesUnitCommand command)
        {
            // Route segments for this client are payments, vippsSalesUnit, then the action name.
            // The action string must match the server.
            var response = _httpSender.PostAsync<Response<CreateResult>>(command, "payments", "vippsSalesUnit", "createVippsSalesUnit");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Creates vipps sales unit synchronously
        /// </summary>
        /// <param name="command">Create data</param>
        public Response<CreateResult> CreateVippsSalesUnit(CreateVippsSalesUnitCommand command)
        {
            try
            {
                // The blocking form logs at warn level and rethrows; the async form above does
                // neither.
                return _httpSender.Post<Response<CreateResult>>(command, "payments", "vippsSalesUnit", "createVippsSalesUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Deletes vipps sales unit
        /// </summary>
        /// <param name="command">Delete data</param>
        public Task<Response<DeleteResultCode>> DeleteVippsSalesUnitAsync(DeleteVippsSalesUnitCommand command)
        {
            // Unlike the QR delete, this one returns a DeleteResultCode, so callers must inspect
            // that code and not only the response status.
            var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "payments", "vippsSalesUnit", "deleteVippsSalesUnit");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Deletes vipps sales unit synchronously
        /// </summary>
        /// <param name="command">Delete data</param>
        public Response<DeleteResultCode> DeleteVippsSalesUnit(DeleteVippsSalesUnitCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "payments", "vippsSalesUnit", "deleteVippsSalesUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets vipps sales unit
        /// </summary>
        /// <param name="request">Request data</param>
        public Task<Response<GetResult<VippsSalesUnit>>> GetVippsSalesUnitAsync(GetVippsSalesUnitRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<VippsSalesUnit>>>(request, "payments", "vippsSalesUnit", "getVippsSalesUnit");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets vipps sales unit synchronously
        /// </summary>
        /// <param name="request">Request data</param>
        public Response<GetResult<VippsSalesUnit>> GetVippsSalesUnit(GetVippsSalesUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<VippsSalesUnit>>>(request, "payments", "vippsSalesUnit", "getVippsSalesUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets vipps sales unit page
        /// </summary>
        /// <param name="request">Request data</param>
        public Task<Response<VippsSalesUnitPagedResult>> GetVippsSalesUnitPageAsync(GetVippsSalesUnitPageRequest request)
        {
            // The page result has its own type, VippsSalesUnitPagedResult, not the GetListResult
            // used by the other list calls.
            var response = _httpSender.PostAsync<Response<VippsSalesUnitPagedResult>>(request, "payments", "vippsSalesUnit", "getVippsSalesUnitPage");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets vipps sales unit page synchronously
        /// </summary>
        /// <param name="request">Request data</param>
        public Response<VippsSalesUnitPagedResult> GetVippsSalesUnitPage(GetVippsSalesUnitPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<VippsSalesUnitPagedResult>>(request, "payments", "vippsSalesUnit", "getVippsSalesUnitPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Is vipps sales unit merchant serial number unique
        /// </summary>
        /// <param name="request">Check data</param>
        public Task<Response<bool>> IsVippsSalesUnitMerchantSerialNumberUniqueAsync(IsVippsSalesUnitMerchantSerialNumberUniqueRequest request)
        {
            // The answer is a bool inside the response. A failed call surfaces as an exception or
            // a failed response, never as false.
            var response = _httpSender.PostAsync<Response<bool>>(request, "payments", "vippsSalesUnit", "isVippsSalesUnitMerchantSerialNumberUnique");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Is vipps sales unit merchant serial number unique synchronously
        /// </summary>
        /// <param name="request">Check data</param>
        public Response<bool> IsVippsSalesUnitMerchantSerialNumberUnique(IsVippsSalesUnitMerchantSerialNumberUniqueRequest request)
        {
            try
            {
                // Useful as a pre-check before create or update, but the service can still refuse
                // a duplicate later.
                return _httpSender.Post<Response<bool>>(request, "payments", "vippsSalesUnit", "isVippsSalesUnitMerchantSerialNumberUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates vipps sales unit
        /// </summary>
        /// <param name="command">Update data</param>
        public Task<Response<Unit>> UpdateVippsSalesUnitAsync(UpdateVippsSalesUnitCommand command)
        {
            // Update returns Unit, so any new state has to be read back with a get.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "payments", "vippsSalesUnit", "updateVippsSalesUnit");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Updates vipps sales unit synchronously
        /// </summary>
        /// <param name="command">Update data</param>
        public Response<Unit> UpdateVippsSalesUnit(UpdateVippsSalesUnitCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "payments", "vippsSalesUnit", "updateVippsSalesUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
