/*
 * Blocking client for actor financial addresses, using the same operation names and result types
 * as the async part. Each method wraps its post in a try block. On any exception it logs the full
 * exception text at warning level and rethrows with the original stack, so the log entry adds to
 * the error rather than replacing it.
 */
using System;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    partial class ActorFinancialAddressApiServiceClient
    {
        /// <summary>
        /// Returns the int carried in the create response. A thrown error is logged and rethrown.
        /// </summary>
        public Response<int> CreateActorFinancialAddress(
            CreateActorFinancialAddressCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(
                         command, "financial", "actorFinancialAddress", "createActorFinancialAddress");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the DeleteResultCode envelope from the delete operation.
        /// </summary>
        public Response<DeleteResultCode> DeleteActorFinancialAddress(
            DeleteActorFinancialAddressCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(
                         command, "financial", "actorFinancialAddress", "deleteActorFinancialAddress");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the requested address wrapped in GetResult.
        /// </summary>
        public Response<GetResult<ActorFinancialAddress>> GetActorFinancialAddress(
            GetActorFinancialAddressRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ActorFinancialAddress>>>(
                         request, "financial", "actorFinancialAddress", "getActorFinancialAddress");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns one ActorFinancialAddressPagedResult for the page the request describes.
        /// </summary>
        public Response<ActorFinancialAddressPagedResult> GetActorFinancialAddressPage(
            GetActorFinancialAddressPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ActorFinancialAddressPagedResult>>(
                         request, "financial", "actorFinancialAddress", "getActorFinancialAddressPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends the update command. Success or failure is read from the Unit response's envelope.
        /// </summary>
        public Response<Unit> UpdateActorFinancialAddress(
            UpdateActorFinancialAddressCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                         command, "financial", "actorFinancialAddress", "updateActorFinancialAddress");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
