/*
 * Asynchronous client for actor financial addresses. It offers create, delete, single fetch, paged
 * fetch and update. Each method forwards its argument through the shared HTTP sender under
 * financial and actorFinancialAddress plus the operation name, and returns the sender's task
 * without awaiting it or adding logging.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    partial class ActorFinancialAddressApiServiceClient
    {
        /// <summary>
        /// Create returns a plain int inside the envelope rather than the CreateResult type the
        /// other create calls use.
        /// </summary>
        public Task<Response<int>> CreateActorFinancialAddressAsync(
            CreateActorFinancialAddressCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(
                     command, "financial", "actorFinancialAddress", "createActorFinancialAddress");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The outcome arrives as a DeleteResultCode inside the response.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteActorFinancialAddressAsync(
            DeleteActorFinancialAddressCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(
                     command, "financial", "actorFinancialAddress", "deleteActorFinancialAddress");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The single address arrives inside GetResult, within the Response envelope.
        /// </summary>
        public Task<Response<GetResult<ActorFinancialAddress>>> GetActorFinancialAddressAsync(
            GetActorFinancialAddressRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ActorFinancialAddress>>>(
                     request, "financial", "actorFinancialAddress", "getActorFinancialAddress");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The page comes back as the dedicated ActorFinancialAddressPagedResult type. Page
        /// selection travels inside the request.
        /// </summary>
        public Task<Response<ActorFinancialAddressPagedResult>> GetActorFinancialAddressPageAsync(
            GetActorFinancialAddressPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<ActorFinancialAddressPagedResult>>(
                     request, "financial", "actorFinancialAddress", "getActorFinancialAddressPage");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Only the envelope comes back, since the payload type is Unit.
        /// </summary>
        public Task<Response<Unit>> UpdateActorFinancialAddressAsync(
            UpdateActorFinancialAddressCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(
                     command, "financial", "actorFinancialAddress", "updateActorFinancialAddress");

            task.ConfigureAwait(false);
            return task;
        }
    }
}
