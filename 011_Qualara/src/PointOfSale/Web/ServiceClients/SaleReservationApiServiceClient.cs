/*
 * Passes sale reservation operations to the remote API: allocating sale reserves, allocating
 * return reserves, doing both in one call, and revoking reserves. Each operation exists as a
 * task-returning method and a blocking one, both posting the command to "pos", "saleReservation"
 * and the same action name. Every reply carries a typed result rather than Unit: three dedicated
 * result classes and, for revocation, a SaleReservationResultCode. Blocking methods log the
 * exception text as a warning and rethrow it; the task methods do not log.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
namespace Qualara.PointOfSale.Web.ServiceClients
{
    class SaleReservationApiServiceClient : WebClient<ISaleReservationApiServiceAsyncClient>, ISaleReservationApiServiceAsyncClient, ISaleReservationApiServiceClient
    {
        public SaleReservationApiServiceClient(WebClientConfiguration config, ILog<SaleReservationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Returning this lets the generic base expose this instance as
        /// ISaleReservationApiServiceAsyncClient.
        /// </summary>
        public override ISaleReservationApiServiceAsyncClient Service => this;

        /// <summary>
        /// The combined allocation goes to its own action in a single request, instead of being
        /// made up of the two separate allocation calls below.
        /// </summary>
        public Task<Response<AllocateSaleReservesAndReturnReservesResult>> AllocateSaleReservesAndReturnReservesAsync(AllocateSaleReservesAndReturnReservesCommand command) { var responseTask = _httpSender.PostAsync<Response<AllocateSaleReservesAndReturnReservesResult>>(command, "pos", "saleReservation", "allocateSaleReservesAndReturnReserves"); responseTask.ConfigureAwait(false); return responseTask; }
        public Response<AllocateSaleReservesAndReturnReservesResult> AllocateSaleReservesAndReturnReserves(AllocateSaleReservesAndReturnReservesCommand command) { try { return _httpSender.Post<Response<AllocateSaleReservesAndReturnReservesResult>>(command, "pos", "saleReservation", "allocateSaleReservesAndReturnReserves"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
        public Task<Response<AllocateSaleReservesResult>> AllocateSaleReservesAsync(AllocateSaleReservesCommand command) { var responseTask = _httpSender.PostAsync<Response<AllocateSaleReservesResult>>(command, "pos", "saleReservation", "allocateSaleReserves"); responseTask.ConfigureAwait(false); return responseTask; }
        public Response<AllocateSaleReservesResult> AllocateSaleReserves(AllocateSaleReservesCommand command) { try { return _httpSender.Post<Response<AllocateSaleReservesResult>>(command, "pos", "saleReservation", "allocateSaleReserves"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
        /// <summary>
        /// Return reserves use a command and result type separate from sale reserves, though the
        /// route differs only in the action name.
        /// </summary>
        public Task<Response<AllocateSaleReturnReservesResult>> AllocateSaleReturnReservesAsync(AllocateSaleReturnReservesCommand command) { var responseTask = _httpSender.PostAsync<Response<AllocateSaleReturnReservesResult>>(command, "pos", "saleReservation", "allocateSaleReturnReserves"); responseTask.ConfigureAwait(false); return responseTask; }
        public Response<AllocateSaleReturnReservesResult> AllocateSaleReturnReserves(AllocateSaleReturnReservesCommand command) { try { return _httpSender.Post<Response<AllocateSaleReturnReservesResult>>(command, "pos", "saleReservation", "allocateSaleReturnReserves"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
        public Task<Response<SaleReservationResultCode>> RevokeSaleReservesAsync(RevokeSaleReservesCommand command) { var responseTask = _httpSender.PostAsync<Response<SaleReservationResultCode>>(command, "pos", "saleReservation", "revokeSaleReserves"); responseTask.ConfigureAwait(false); return responseTask; }
        /// <summary>
        /// The result code is carried inside Response like the other results; the catch adds only a
        /// warning entry before the original exception continues upward.
        /// </summary>
        public Response<SaleReservationResultCode> RevokeSaleReserves(RevokeSaleReservesCommand command) { try { return _httpSender.Post<Response<SaleReservationResultCode>>(command, "pos", "saleReservation", "revokeSaleReserves"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
    }
}
