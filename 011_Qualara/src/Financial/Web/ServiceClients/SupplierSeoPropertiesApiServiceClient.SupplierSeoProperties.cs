/*
 * Wraps the financial service's supplier SEO properties operations, create, read one, read many
 * and update, in a typed client. Each operation has an Async form returning the sender's task
 * unawaited and a blocking form that logs a warning with the exception text before rethrowing. All
 * four POST to "financial" and "supplierSeoProperties" with a camelCase operation name, and the
 * Service override returns this instance so the base's async interface reaches these methods.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class SupplierSeoPropertiesApiServiceClient : WebClient<ISupplierSeoPropertiesApiServiceAsyncClient>, ISupplierSeoPropertiesApiServiceAsyncClient, ISupplierSeoPropertiesApiServiceClient
    {
        /// <summary>
        /// Dependencies go straight to WebClient, which provides the _log and _httpSender members
        /// the methods use.
        /// </summary>
        public SupplierSeoPropertiesApiServiceClient(WebClientConfiguration config, ILog<SupplierSeoPropertiesApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ISupplierSeoPropertiesApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<int>> CreateSupplierSeoPropertiesAsync(CreateSupplierSeoPropertiesCommand command)
        {
            // The int in the Response is passed through as the server sent it; nothing here
            // inspects it.
            var response = _httpSender.PostAsync<Response<int>>(command, "financial", "supplierSeoProperties", "createSupplierSeoProperties");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<int> CreateSupplierSeoProperties(CreateSupplierSeoPropertiesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "financial", "supplierSeoProperties", "createSupplierSeoProperties");
            }
            catch (Exception exc)
            {
                // Rethrown with its original stack after logging, so a caller of the blocking call
                // still has to handle the exception.
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<SupplierSeoProperties>>> GetSupplierSeoPropertiesAsync(GetSupplierSeoPropertiesRequest request)
        {
            // A single supplier's properties come wrapped in GetResult inside Response.
            var response = _httpSender.PostAsync<Response<GetResult<SupplierSeoProperties>>>(request, "financial", "supplierSeoProperties", "getSupplierSeoProperties");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<SupplierSeoProperties>> GetSupplierSeoProperties(GetSupplierSeoPropertiesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SupplierSeoProperties>>>(request, "financial", "supplierSeoProperties", "getSupplierSeoProperties");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<ResponseList<KeyedResult<int, SupplierSeoProperties>>> GetSuppliersSeoPropertiesAsync(GetSuppliersSeoPropertiesRequest request)
        {
            // The plural read is the only operation here using ResponseList, whose items are
            // KeyedResult values pairing an int key with a SupplierSeoProperties.
            var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, SupplierSeoProperties>>>(request, "financial", "supplierSeoProperties", "getSuppliersSeoProperties");
            response.ConfigureAwait(false);
            return response;
        }

        public ResponseList<KeyedResult<int, SupplierSeoProperties>> GetSuppliersSeoProperties(GetSuppliersSeoPropertiesRequest request)
        {
            try
            {
                // Sync twin of the batch read; same ResponseList type, logged and rethrown on
                // failure.
                return _httpSender.Post<ResponseList<KeyedResult<int, SupplierSeoProperties>>>(request, "financial", "supplierSeoProperties", "getSuppliersSeoProperties");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateSupplierSeoPropertiesAsync(UpdateSupplierSeoPropertiesCommand command)
        {
            // Update carries back Unit, so the Response itself is all the caller receives.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "supplierSeoProperties", "updateSupplierSeoProperties");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> UpdateSupplierSeoProperties(UpdateSupplierSeoPropertiesCommand command)
        {
            try
            {
                // Blocks until the post completes; a failure is logged, then rethrown unchanged.
                return _httpSender.Post<Response<Unit>>(command, "financial", "supplierSeoProperties", "updateSupplierSeoProperties");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }
    }
}
