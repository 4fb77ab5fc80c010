/*
 * Wraps the Vipps agreement endpoints as pairs of async and blocking calls, each a POST through
 * the inherited HTTP sender routed by "payments", "vippsAgreement" and the operation name. Reads
 * go over POST just like writes, with the request object passed to the sender in the same position
 * as a command. Each blocking method catches an exception only to log it at warning level and then
 * rethrows it. Each async method returns the sender's task without handling it. The class keeps no
 * state beyond what the base class holds.
 */
#nullable enable

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;


namespace Qualara.Payments.Web.ServiceClients
{
    internal class VippsAgreementApiServiceClient
        : WebClient<IVippsAgreementApiServiceAsyncClient>
        , IVippsAgreementApiServiceAsyncClient
        , IVippsAgreementApiServiceClient
    {
        /// <summary>
        /// Passes configuration, logger and sender straight to the base class, which supplies the
        /// _log and _httpSender fields that the methods use.
        /// </summary>
        public VippsAgreementApiServiceClient(WebClientConfiguration config, ILog<VippsAgreementApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Satisfies the base class's Service member with this instance, whose own async methods
        /// implement IVippsAgreementApiServiceAsyncClient.
        /// </summary>
        public override IVippsAgreementApiServiceAsyncClient Service => this;

        public Task<Response<CreateResult>> CreateVippsAgreementAsync(CreateVippsAgreementCommand command)
        {
            // Returns the sender's task directly, so a failure is not logged here. It reaches the
            // caller when the task is awaited, or at this call if PostAsync throws before
            // returning a task.
            return _httpSender.PostAsync<Response<CreateResult>>(command, "payments", "vippsAgreement", "createVippsAgreement");
        }

        public Response<CreateResult> CreateVippsAgreement(CreateVippsAgreementCommand command)
        {
            // The try/catch exists only to log. ex.ToString() keeps the type, message and stack
            // trace in the warning, and the bare throw preserves the original stack for the
            // caller.
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "payments", "vippsAgreement", "createVippsAgreement");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<DeleteResultCode>> DeleteVippsAgreementAsync(DeleteVippsAgreementCommand command)
        {
            // Delete reports its outcome as a DeleteResultCode inside the Response envelope rather
            // than as a result object.
            return _httpSender.PostAsync<Response<DeleteResultCode>>(command, "payments", "vippsAgreement", "deleteVippsAgreement");
        }

        public Response<DeleteResultCode> DeleteVippsAgreement(DeleteVippsAgreementCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "payments", "vippsAgreement", "deleteVippsAgreement");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<VippsAgreement>>> GetVippsAgreementAsync(GetVippsAgreementRequest request)
        {
            return _httpSender.PostAsync<Response<GetResult<VippsAgreement>>>(request, "payments", "vippsAgreement", "getVippsAgreement");
        }

        public Response<GetResult<VippsAgreement>> GetVippsAgreement(GetVippsAgreementRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<VippsAgreement>>>(request, "payments", "vippsAgreement", "getVippsAgreement");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The paged call has its own reply type, VippsAgreementPagedResult, unlike the
        /// GetListResult that GetVippsAgreements returns.
        /// </summary>
        public Task<Response<VippsAgreementPagedResult>> GetVippsAgreementPageAsync(GetVippsAgreementPageRequest request)
        {
            return _httpSender.PostAsync<Response<VippsAgreementPagedResult>>(request, "payments", "vippsAgreement", "getVippsAgreementPage");
        }

        public Response<VippsAgreementPagedResult> GetVippsAgreementPage(GetVippsAgreementPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<VippsAgreementPagedResult>>(request, "payments", "vippsAgreement", "getVippsAgreementPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetListResult<VippsAgreement>>> GetVippsAgreementsAsync(GetVippsAgreementsRequest request)
        {
            return _httpSender.PostAsync<Response<GetListResult<VippsAgreement>>>(request, "payments", "vippsAgreement", "getVippsAgreements");
        }

        /// <summary>
        /// This uses the same sender arguments as the async variant. Only the blocking wait and the
        /// warning log differ.
        /// </summary>
        public Response<GetListResult<VippsAgreement>> GetVippsAgreements(GetVippsAgreementsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<VippsAgreement>>>(request, "payments", "vippsAgreement", "getVippsAgreements");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The Unit type argument marks a reply that carries no payload beyond the Response
        /// envelope.
        /// </summary>
        public Task<Response<Unit>> RegisterVippsAgreementWebhookAsync(RegisterVippsAgreementWebhookCommand command)
        {
            return _httpSender.PostAsync<Response<Unit>>(command, "payments", "vippsAgreement", "registerVippsAgreementWebhook");
        }

        public Response<Unit> RegisterVippsAgreementWebhook(RegisterVippsAgreementWebhookCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "payments", "vippsAgreement", "registerVippsAgreementWebhook");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update, like webhook registration, returns Response&lt;Unit&gt; rather than a result
        /// object.
        /// </summary>
        public Task<Response<Unit>> UpdateVippsAgreementAsync(UpdateVippsAgreementCommand command)
        {
            return _httpSender.PostAsync<Response<Unit>>(command, "payments", "vippsAgreement", "updateVippsAgreement");
        }

        public Response<Unit> UpdateVippsAgreement(UpdateVippsAgreementCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "payments", "vippsAgreement", "updateVippsAgreement");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
