/*
 * Exposes the actor address type operations of a remote API as typed client calls. Each operation
 * comes as a pair: an async method that returns the sender's task unchanged, and a blocking method
 * that posts the same payload with the same three route segments. Both forms hand the command or
 * request straight to the IHttpSender inherited from WebClient. The generic type argument alone
 * tells the sender how to read the reply. Only the blocking form catches exceptions, logs them as
 * warnings and rethrows them, so a failure in the async form reaches the caller without a log line
 * from this class.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// One object implements both the async and the blocking interface, and it passes its async
    /// interface type to the WebClient base.
    /// </summary>
    internal class ActorAddressTypeApiServiceClient : WebClient<IActorAddressTypeApiServiceAsyncClient>,
                                                      IActorAddressTypeApiServiceAsyncClient,
                                                      IActorAddressTypeApiServiceClient
    {
        /// <summary>
        /// The configuration, logger and sender go straight to the base class, and every method
        /// below uses the inherited _httpSender and _log fields without keeping state of its own.
        /// </summary>
        public ActorAddressTypeApiServiceClient(WebClientConfiguration config, ILog<ActorAddressTypeApiServiceClient> log, IHttpSender httpSender)
                : base(config, log, httpSender) { }

        /// <summary>
        /// Returns the instance itself, so code that reaches Service through the base class gets
        /// these same methods.
        /// </summary>
        public override IActorAddressTypeApiServiceAsyncClient Service => this;

        /// <summary>
        /// No try/catch here, so an error from PostAsync goes to the caller unlogged, whether it is
        /// thrown at once or stored in the returned task.
        /// </summary>
        public Task<Response<int>> CreateActorAddressTypeAsync(CreateActorAddressTypeCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<int>>(command, "actors", "actorAddressType", "createActorAddressType");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<int> CreateActorAddressType(CreateActorAddressTypeCommand command)
        {
            try
            {
                // The segments "actors", "actorAddressType", "createActorAddressType" must stay
                // identical to the async variant, or the two forms of one operation would reach
                // different endpoints.
                return _httpSender.Post<Response<int>>(command, "actors", "actorAddressType", "createActorAddressType");
            }
            catch (Exception ex)
            {
                // ToString includes the exception type, message and stack trace, and the bare
                // throw below rethrows the same exception with its original stack, so callers see
                // the sender's failure rather than one raised here.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Delete here replies with Response&lt;Unit&gt;, while the attachment and attachment type
        /// clients read a DeleteResultCode from their delete operations, so the same-named
        /// operation cannot be handled the same way across these clients.
        /// </summary>
        public Task<Response<Unit>> DeleteActorAddressTypeAsync(DeleteActorAddressTypeCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorAddressType", "deleteActorAddressType");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<Unit> DeleteActorAddressType(DeleteActorAddressTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "actors", "actorAddressType", "deleteActorAddressType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The result type is written with its full namespace,
        /// Qualara.Core.Contract.Api.Addresses.AddressType, so it does not depend on the usings
        /// above.
        /// </summary>
        public Task<Response<GetResult<Qualara.Core.Contract.Api.Addresses.AddressType>>> GetActorAddressTypeAsync(GetActorAddressTypeRequest request)
        {
            // The request object is posted as the body, like every other call in this class;
            // nothing here uses GET or query strings.
            var responseTask = _httpSender.PostAsync<Response<GetResult<Qualara.Core.Contract.Api.Addresses.AddressType>>>(request, "actors", "actorAddressType", "getActorAddressType");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<GetResult<Qualara.Core.Contract.Api.Addresses.AddressType>> GetActorAddressType(GetActorAddressTypeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Qualara.Core.Contract.Api.Addresses.AddressType>>>(request, "actors", "actorAddressType", "getActorAddressType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The list reply is a ResponseList of KeyedResult&lt;int, AddressType&gt;, which pairs
        /// each address type with an int key, whereas the single get wraps its item in GetResult.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, Qualara.Core.Contract.Api.Addresses.AddressType>>> GetActorAddressTypesAsync(GetActorAddressTypesRequest request)
        {
            var responseTask = _httpSender.PostAsync<ResponseList<KeyedResult<int, Qualara.Core.Contract.Api.Addresses.AddressType>>>(request, "actors", "actorAddressType", "getActorAddressTypes");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public ResponseList<KeyedResult<int, Qualara.Core.Contract.Api.Addresses.AddressType>> GetActorAddressTypes(GetActorAddressTypesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, Qualara.Core.Contract.Api.Addresses.AddressType>>>(request, "actors", "actorAddressType", "getActorAddressTypes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update shares the Response&lt;Unit&gt; reply shape with delete; only the command type
        /// and the last route segment differ.
        /// </summary>
        public Task<Response<Unit>> UpdateActorAddressTypeAsync(UpdateActorAddressTypeCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorAddressType", "updateActorAddressType");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<Unit> UpdateActorAddressType(UpdateActorAddressTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "actors", "actorAddressType", "updateActorAddressType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
