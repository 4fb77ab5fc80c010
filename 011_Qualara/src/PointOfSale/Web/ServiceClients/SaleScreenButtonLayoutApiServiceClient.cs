/*
 * Creates, reads, updates and resets sale screen button layouts through point-of-sale HTTP
 * endpoints, with a blocking form and a task-returning form for each of the four operations. Every
 * call passes its command or request to the shared IHttpSender under the segments pos,
 * saleScreenButtonLayout and the operation name. Create returns Response<CreateResult>. The lookup
 * by organizational unit returns the layout wrapped in GetResult. Reset-to-parent and update
 * return Response<Unit>. One instance implements both interfaces and returns itself as Service for
 * the WebClient base. Only the blocking forms catch exceptions, log them as warnings and rethrow.
 */
using QualaraSaleScreenButtonLayoutApi = Qualara.PointOfSale.Web.ServiceClients.ISaleScreenButtonLayoutApiServiceClient;
using QualaraSaleScreenButtonLayoutApiAsync = Qualara.PointOfSale.Web.ServiceClients.ISaleScreenButtonLayoutApiServiceAsyncClient;

using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    internal class SaleScreenButtonLayoutApiServiceClient : WebClient<QualaraSaleScreenButtonLayoutApiAsync>, QualaraSaleScreenButtonLayoutApiAsync, QualaraSaleScreenButtonLayoutApi
    {
        public SaleScreenButtonLayoutApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, ILog<SaleScreenButtonLayoutApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this means code that uses the base type's Service property gets this same
        /// client, so its calls land on the methods below.
        /// </summary>
        public override QualaraSaleScreenButtonLayoutApiAsync Service
        {
            get
            {
                return this;
            }
        }

        public Task<Response<CreateResult>> CreateSaleScreenButtonLayoutAsync(CreateSaleScreenButtonLayoutCommand command)
        {
            var result = _httpSender.PostAsync<Response<CreateResult>>(command, "pos", "saleScreenButtonLayout", "createSaleScreenButtonLayout");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<CreateResult> CreateSaleScreenButtonLayout(CreateSaleScreenButtonLayoutCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "pos", "saleScreenButtonLayout", "createSaleScreenButtonLayout");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<SaleScreenButtonLayout>>> GetSaleScreenButtonLayoutByOrganizationalUnitAsync(GetSaleScreenButtonLayoutByOrganizationalUnitRequest request)
        {
            // Although it only reads, the lookup goes through PostAsync like the commands, with
            // the request object passed to the sender in the same way, and the layout comes back
            // wrapped in GetResult<SaleScreenButtonLayout>.
            var result = _httpSender.PostAsync<Response<GetResult<SaleScreenButtonLayout>>>(request, "pos", "saleScreenButtonLayout", "getSaleScreenButtonLayoutByOrganizationalUnit");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<SaleScreenButtonLayout>> GetSaleScreenButtonLayoutByOrganizationalUnit(GetSaleScreenButtonLayoutByOrganizationalUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SaleScreenButtonLayout>>>(request, "pos", "saleScreenButtonLayout", "getSaleScreenButtonLayoutByOrganizationalUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> ResetSaleScreenButtonLayoutToParentAsync(ResetSaleScreenButtonLayoutToParentCommand command)
        {
            // Response<Unit> carries no data beyond the wrapper, so the caller learns only what
            // the Response itself holds.
            var result = _httpSender.PostAsync<Response<Unit>>(command, "pos", "saleScreenButtonLayout", "resetSaleScreenButtonLayoutToParent");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> ResetSaleScreenButtonLayoutToParent(ResetSaleScreenButtonLayoutToParentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "saleScreenButtonLayout", "resetSaleScreenButtonLayoutToParent");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateSaleScreenButtonLayoutAsync(UpdateSaleScreenButtonLayoutCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "pos", "saleScreenButtonLayout", "updateSaleScreenButtonLayout");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> UpdateSaleScreenButtonLayout(UpdateSaleScreenButtonLayoutCommand command)
        {
            try
            {
                // Update is the other operation here that returns Unit. Keep its segment,
                // updateSaleScreenButtonLayout, identical to the async form's so that both
                // contracts reach one endpoint.
                return _httpSender.Post<Response<Unit>>(command, "pos", "saleScreenButtonLayout", "updateSaleScreenButtonLayout");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
