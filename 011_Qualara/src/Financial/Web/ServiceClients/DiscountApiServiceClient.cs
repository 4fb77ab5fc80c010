/*
 * Sends the financial service's discount operations as HTTP POST calls, with a synchronous and an
 * asynchronous form of each action. Every method passes its command or request object to the
 * inherited IHttpSender along with the route segments "financial", "discount" and a camelCase
 * action name. It returns the sender's Response<T> as it comes back, without inspecting it. The
 * asynchronous methods return the sender's task directly, without awaiting or catching it. Each
 * synchronous method wraps its call in a try block that logs any exception as a warning and then
 * rethrows it. The class holds no state of its own beyond what the WebClient base receives in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// One instance implements both the asynchronous and the synchronous client interfaces, so
    /// every method signature here must stay in step with IDiscountApiServiceAsyncClient and
    /// IDiscountApiServiceClient. WebClient is closed over the asynchronous interface.
    /// </summary>
    internal class DiscountApiServiceClient : WebClient<IDiscountApiServiceAsyncClient>, IDiscountApiServiceAsyncClient, IDiscountApiServiceClient
    {

        /// <summary>
        /// Forwards all three dependencies to WebClient and adds no checks of its own. The _log and
        /// _httpSender members used below are therefore the base's copies of these arguments.
        /// </summary>
        public DiscountApiServiceClient(WebClientConfiguration config, ILog<DiscountApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        /// <summary>
        /// Returns this same object rather than a separate implementation, so code that reaches the
        /// client through Service ends up in the asynchronous methods below.
        /// </summary>
        public override IDiscountApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// Hands back the sender's task unawaited, so nothing is logged here. Whatever the sender
        /// throws, or the task faults with, reaches the caller as is, unlike in the synchronous
        /// twin.
        /// </summary>
        public Task<Response<Unit>> ChangeCustomerDiscountsAsync(ChangeCustomerDiscountsCommand command)
        {
            // The third segment has to match the server's action name exactly. The first two
            // segments are repeated literally in every method, so moving the controller means
            // editing each call.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "discount", "changeCustomerDiscounts");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Blocks on the sender's synchronous Post. The try/catch exists only to record the
        /// failure, and the outcome the caller sees is unchanged.
        /// </summary>
        public Response<Unit> ChangeCustomerDiscounts(ChangeCustomerDiscountsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "discount", "changeCustomerDiscounts");
            }
            catch (Exception ex)
            {
                // ex.ToString() yields the exception type, message, stack trace and any inner
                // exceptions, so the warning carries the full failure detail rather than just the
                // message.
                _log.Warn(ex.ToString());

                // A bare throw rethrows the same exception object and keeps its original stack
                // trace. Writing "throw ex" would reset the trace to this line.
                throw;
            }
        }

        public Task<Response<Unit>> ChangeDiscountLevelRelationAsync(ChangeDiscountLevelRelationCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "discount", "changeDiscountLevelRelation");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<Unit> ChangeDiscountLevelRelation(ChangeDiscountLevelRelationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "discount", "changeDiscountLevelRelation");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        public Task<Response<Unit>> ChangeSupplierDiscountsAsync(ChangeSupplierDiscountsCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "discount", "changeSupplierDiscounts");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<Unit> ChangeSupplierDiscounts(ChangeSupplierDiscountsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "discount", "changeSupplierDiscounts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        public Task<Response<Unit>> CopyDiscountsStateOnChildLevelsAsync(CopyDiscountsStateOnChildLevelsCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "discount", "copyDiscountsStateOnChildLevels");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<Unit> CopyDiscountsStateOnChildLevels(CopyDiscountsStateOnChildLevelsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "discount", "copyDiscountsStateOnChildLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// Unlike the other commands in this class, which expect Response&lt;Unit&gt;, creation
        /// expects an int payload. That value is passed through from the server untouched.
        /// </summary>
        public Task<Response<int>> CreateDiscountAsync(CreateDiscountCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "financial", "discount", "createDiscount");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<int> CreateDiscount(CreateDiscountCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "financial", "discount", "createDiscount");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        public Task<Response<Unit>> DeleteDiscountAsync(DeleteDiscountCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "discount", "deleteDiscount");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<Unit> DeleteDiscount(DeleteDiscountCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "discount", "deleteDiscount");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// Reads also go through PostAsync, so query parameters travel as the posted request object
        /// rather than being built into the route.
        /// </summary>
        public Task<Response<GetResult<Discount>>> GetDiscountAsync(GetDiscountRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<Discount>>>(request, "financial", "discount", "getDiscount");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<GetResult<Discount>> GetDiscount(GetDiscountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Discount>>>(request, "financial", "discount", "getDiscount");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// The per-level query yields IReadOnlyList&lt;Discount&gt;, while the lookup further down
        /// yields List&lt;Discount&gt;. Each payload type is fixed by the matching interface
        /// member, so changing either one means changing the interface too.
        /// </summary>
        public Task<Response<IReadOnlyList<Discount>>> GetDiscountsForLevelAsync(GetDiscountsForLevelRequest request)
        {
            var response = _httpSender.PostAsync<Response<IReadOnlyList<Discount>>>(request, "financial", "discount", "getDiscountsForLevel");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<IReadOnlyList<Discount>> GetDiscountsForLevel(GetDiscountsForLevelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<Discount>>>(request, "financial", "discount", "getDiscountsForLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// Paging parameters live inside GetDiscountsPageRequest. The class adds no defaults, and
        /// the result comes back as DiscountPagedResult within the Response.
        /// </summary>
        public Task<Response<DiscountPagedResult>> GetDiscountsPageAsync(GetDiscountsPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<DiscountPagedResult>>(request, "financial", "discount", "getDiscountsPage");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<DiscountPagedResult> GetDiscountsPage(GetDiscountsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<DiscountPagedResult>>(request, "financial", "discount", "getDiscountsPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// The uniqueness answer arrives as a bool inside Response, and this method does no
        /// interpretation of its own.
        /// </summary>
        public Task<Response<bool>> IsDiscountSystemNameUniqueAsync(IsDiscountSystemNameUniqueRequest request)
        {
            var response = _httpSender.PostAsync<Response<bool>>(request, "financial", "discount", "isDiscountSystemNameUnique");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<bool> IsDiscountSystemNameUnique(IsDiscountSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "financial", "discount", "isDiscountSystemNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        public Task<Response<List<Discount>>> LookupDiscountsAsync(LookupDiscountsRequest request)
        {
            var response = _httpSender.PostAsync<Response<List<Discount>>>(request, "financial", "discount", "lookupDiscounts");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<List<Discount>> LookupDiscounts(LookupDiscountsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<Discount>>>(request, "financial", "discount", "lookupDiscounts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// The ordering of discounts is carried entirely by the command object, and the server
        /// answers with an empty Unit payload.
        /// </summary>
        public Task<Response<Unit>> OrderDiscountsOnLevelAsync(OrderDiscountsOnLevelCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "discount", "orderDiscountsOnLevel");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<Unit> OrderDiscountsOnLevel(OrderDiscountsOnLevelCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "discount", "orderDiscountsOnLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        public Task<Response<Unit>> UpdateDiscountAsync(UpdateDiscountCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "discount", "updateDiscount");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<Unit> UpdateDiscount(UpdateDiscountCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "discount", "updateDiscount");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }
    }
}
