/*
 * Gives the financial service's shipping area a typed client covering shipments, their labels and
 * shipping methods. Each of the eleven operations comes as a pair: an Async method that returns
 * the sender's task directly, and a blocking method that posts synchronously, logs any exception
 * as a warning and rethrows it. Every call is a POST to "financial" and "shipping" plus a
 * camelCase operation name, reads included, so that name is the only segment that differs between
 * them. The class declares no fields; the sender and log it uses come from the WebClient base that
 * the constructor initialises.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class ShippingApiServiceClient : WebClient<IShippingApiServiceAsyncClient>, IShippingApiServiceAsyncClient, IShippingApiServiceClient
    {
        /// <summary>
        /// Passes all three dependencies to WebClient unchanged; _log and _httpSender below are
        /// inherited from it, and this constructor adds no checks of its own.
        /// </summary>
        public ShippingApiServiceClient(WebClientConfiguration config, ILog<ShippingApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance, so callers reaching the async interface through the base get the
        /// methods below rather than a separate proxy.
        /// </summary>
        public override IShippingApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<CreateShipmentResult>> CreateShipmentAsync(CreateShipmentCommand command)
        {
            // The task goes back to the caller as is: a failed post surfaces when it is awaited
            // and, unlike the blocking CreateShipment, writes no warning.
            var response = _httpSender.PostAsync<Response<CreateShipmentResult>>(command, "financial", "shipping", "createShipment");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<CreateShipmentResult> CreateShipment(CreateShipmentCommand command)
        {
            // exc.ToString() records type, message and stack; the bare throw keeps the original
            // stack, so the failure still propagates and is not turned into an error Response.
            try
            {
                return _httpSender.Post<Response<CreateShipmentResult>>(command, "financial", "shipping", "createShipment");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<int>> CreateShippingMethodAsync(CreateShippingMethodCommand command)
        {
            // The int payload is whatever the server sends back; this client passes it through
            // without checking it.
            var response = _httpSender.PostAsync<Response<int>>(command, "financial", "shipping", "createShippingMethod");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<int> CreateShippingMethod(CreateShippingMethodCommand command)
        {
            // Same log-and-rethrow wrapper as CreateShipment; only the payload type and operation
            // name change.
            try
            {
                return _httpSender.Post<Response<int>>(command, "financial", "shipping", "createShippingMethod");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> DeleteShippingMethodAsync(DeleteShippingMethodCommand command)
        {
            // With Unit as the payload, the Response itself is all a caller gets back from this
            // delete.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "shipping", "deleteShippingMethod");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> DeleteShippingMethod(DeleteShippingMethodCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "shipping", "deleteShippingMethod");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<ShipmentLabel>>> GetShipmentLabelAsync(GetShipmentLabelRequest request)
        {
            // A single-label read wraps its ShipmentLabel in GetResult and is still sent through
            // PostAsync, the same as the commands.
            var response = _httpSender.PostAsync<Response<GetResult<ShipmentLabel>>>(request, "financial", "shipping", "getShipmentLabel");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<ShipmentLabel>> GetShipmentLabel(GetShipmentLabelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ShipmentLabel>>>(request, "financial", "shipping", "getShipmentLabel");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<ShipmentLabelPageResult>> GetShipmentLabelPageAsync(GetShipmentLabelPageRequest request)
        {
            // No paging values are added or checked here; they travel only inside the request
            // object, and the page comes back as one ShipmentLabelPageResult.
            var response = _httpSender.PostAsync<Response<ShipmentLabelPageResult>>(request, "financial", "shipping", "getShipmentLabelPage");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<ShipmentLabelPageResult> GetShipmentLabelPage(GetShipmentLabelPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ShipmentLabelPageResult>>(request, "financial", "shipping", "getShipmentLabelPage");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<ShipmentPageResult>> GetShipmentPageAsync(GetShipmentPageRequest request)
        {
            // Shipment pages use their own result type, ShipmentPageResult, distinct from the
            // label page result above.
            var response = _httpSender.PostAsync<Response<ShipmentPageResult>>(request, "financial", "shipping", "getShipmentPage");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<ShipmentPageResult> GetShipmentPage(GetShipmentPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ShipmentPageResult>>(request, "financial", "shipping", "getShipmentPage");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<ShippingMethod>>> GetShippingMethodAsync(GetShippingMethodRequest request)
        {
            // Fetches one shipping method wrapped in GetResult, whereas getShippingMethods below
            // returns a bare List inside the Response.
            var response = _httpSender.PostAsync<Response<GetResult<ShippingMethod>>>(request, "financial", "shipping", "getShippingMethod");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<ShippingMethod>> GetShippingMethod(GetShippingMethodRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ShippingMethod>>>(request, "financial", "shipping", "getShippingMethod");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<List<ShippingMethod>>> GetShippingMethodsAsync(GetShippingMethodsRequest request)
        {
            // The list is returned as the sender produced it; no filtering or ordering happens on
            // this side.
            var response = _httpSender.PostAsync<Response<List<ShippingMethod>>>(request, "financial", "shipping", "getShippingMethods");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<List<ShippingMethod>> GetShippingMethods(GetShippingMethodsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<ShippingMethod>>>(request, "financial", "shipping", "getShippingMethods");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<PrintSaleOrderShippingLabelResult>> PrintSaleOrderShippingLabelAsync(PrintSaleOrderShippingLabelCommand command)
        {
            // Printing is a command: it posts the sale-order label request and hands back a
            // PrintSaleOrderShippingLabelResult.
            var response = _httpSender.PostAsync<Response<PrintSaleOrderShippingLabelResult>>(command, "financial", "shipping", "printSaleOrderShippingLabel");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<PrintSaleOrderShippingLabelResult> PrintSaleOrderShippingLabel(PrintSaleOrderShippingLabelCommand command)
        {
            try
            {
                return _httpSender.Post<Response<PrintSaleOrderShippingLabelResult>>(command, "financial", "shipping", "printSaleOrderShippingLabel");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> SetShippingMethodDefaultAsync(SetShippingMethodDefaultCommand command)
        {
            // Posts setShippingMethodDefault; like delete and update it returns Unit, so nothing
            // beyond the Response comes back.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "shipping", "setShippingMethodDefault");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> SetShippingMethodDefault(SetShippingMethodDefaultCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "shipping", "setShippingMethodDefault");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateShippingMethodAsync(UpdateShippingMethodCommand command)
        {
            // Update returns Unit as well, and the command is the only data sent with the call.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "shipping", "updateShippingMethod");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> UpdateShippingMethod(UpdateShippingMethodCommand command)
        {
            try
            {
                // The synchronous Post blocks the calling thread until the sender returns or
                // throws.
                return _httpSender.Post<Response<Unit>>(command, "financial", "shipping", "updateShippingMethod");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }
    }
}
