/*
 * Exposes the financial sales-order product-rule endpoints as a typed client covering create,
 * delete, update, listing and matching. Every operation posts its request or command through the
 * sender inherited from the WebClient base, under "financial" and "salesOrderProductRule". The
 * async form returns the sender's task unawaited. The blocking form wraps the same call in a catch
 * that logs a warning and rethrows. The class serves as its own async contract through Service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class SalesOrderProductRuleApiServiceClient : WebClient<ISalesOrderProductRuleApiServiceAsyncClient>,
        ISalesOrderProductRuleApiServiceAsyncClient, ISalesOrderProductRuleApiServiceClient
    {
        public SalesOrderProductRuleApiServiceClient(WebClientConfiguration config,
            ILog<SalesOrderProductRuleApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance, which is the async interface the base is typed on.
        /// </summary>
        public override ISalesOrderProductRuleApiServiceAsyncClient Service => this;

        /// <summary>
        /// Create yields a CreateResult inside the response. With no try block here, an async
        /// failure is not logged by this class.
        /// </summary>
        public Task<Response<CreateResult>> CreateSalesOrderProductRuleAsync(CreateSalesOrderProductRuleCommand command)
        {
            var ret = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "salesOrderProductRule",
                "createSalesOrderProductRule");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<CreateResult> CreateSalesOrderProductRule(CreateSalesOrderProductRuleCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "financial", "salesOrderProductRule",
                    "createSalesOrderProductRule");
            }
            catch (System.Exception ex)
            {
                // Warn with ex.ToString() keeps the exception type and stack trace in the log
                // before throw; passes the same exception on unchanged.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Delete here returns Response&lt;Unit&gt;, not the DeleteResultCode used by the
        /// attachment client, so there is no result code to inspect.
        /// </summary>
        public Task<Response<Unit>> DeleteSalesOrderProductRuleAsync(DeleteSalesOrderProductRuleCommand command)
        {
            var ret = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderProductRule",
                "deleteSalesOrderProductRule");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<Unit> DeleteSalesOrderProductRule(DeleteSalesOrderProductRuleCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderProductRule",
                    "deleteSalesOrderProductRule");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This matching read has IReadOnlyList as its payload type, so callers get a list they
        /// cannot modify through that interface.
        /// </summary>
        public Task<Response<IReadOnlyList<SalesOrderProductRule>>> GetMatchingSalesOrderProductRulesAsync(
            GetMatchingSalesOrderProductRulesRequest request)
        {
            var ret = _httpSender.PostAsync<Response<IReadOnlyList<SalesOrderProductRule>>>(request, "financial", "salesOrderProductRule",
                "getMatchingSalesOrderProductRules");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<IReadOnlyList<SalesOrderProductRule>> GetMatchingSalesOrderProductRules(
            GetMatchingSalesOrderProductRulesRequest request)
        {
            try
            {
                // Uses the same route strings as the async form; keep both in step when renaming
                // the operation.
                return _httpSender.Post<Response<IReadOnlyList<SalesOrderProductRule>>>(request, "financial", "salesOrderProductRule",
                    "getMatchingSalesOrderProductRules");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This plain listing returns a mutable IList, unlike the matching read above. Both go out
        /// as POST with the request as the body.
        /// </summary>
        public Task<Response<IList<SalesOrderProductRule>>> GetSalesOrderProductRulesAsync(
            GetSalesOrderProductRulesRequest request)
        {
            var ret = _httpSender.PostAsync<Response<IList<SalesOrderProductRule>>>(request, "financial", "salesOrderProductRule",
                "getSalesOrderProductRules");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<IList<SalesOrderProductRule>> GetSalesOrderProductRules(GetSalesOrderProductRulesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<SalesOrderProductRule>>>(request, "financial", "salesOrderProductRule",
                    "getSalesOrderProductRules");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update returns Response&lt;Unit&gt;, so there is no payload beyond the response wrapper.
        /// </summary>
        public Task<Response<Unit>> UpdateSalesOrderProductRuleAsync(UpdateSalesOrderProductRuleCommand command)
        {
            var ret = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderProductRule",
                "updateSalesOrderProductRule");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<Unit> UpdateSalesOrderProductRule(UpdateSalesOrderProductRuleCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderProductRule",
                    "updateSalesOrderProductRule");
            }
            catch (System.Exception ex)
            {
                // Rethrown with throw; rather than throw ex, so the stack trace of the failing
                // Post call survives.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
