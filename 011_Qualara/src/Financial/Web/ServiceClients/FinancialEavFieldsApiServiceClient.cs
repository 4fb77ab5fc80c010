/*
 * Sends the financial service's EAV field operations over HTTP through the inherited sender, as a
 * task-returning method and a blocking method for each operation. Both forms of an operation post
 * the command or request to the same route, made of the service name, the area and the operation
 * name. The reply is parsed into a Response wrapper typed for that operation. The blocking forms
 * log any failure as a warning and rethrow it; the task forms return the sender's task without
 * logging.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// The class implements both the async and the blocking interface, and the base class is typed
    /// on the async one, which is why Service returns this.
    /// </summary>
    internal class FinancialEavFieldsApiServiceClient : WebClient<IFinancialEavFieldsApiServiceAsyncClient>, IFinancialEavFieldsApiServiceAsyncClient, IFinancialEavFieldsApiServiceClient
    {
        /// <summary>
        /// Nothing is stored here: the config, log and sender are only passed to the base class,
        /// which supplies the _httpSender and _log used below.
        /// </summary>
        public FinancialEavFieldsApiServiceClient(WebClientConfiguration config, ILog<FinancialEavFieldsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this means every call made through Service runs the task-returning methods of
        /// this same object.
        /// </summary>
        public override IFinancialEavFieldsApiServiceAsyncClient Service => this;
        
        public System.Threading.Tasks.Task<Response<int>> CreateEavFieldAsync(Qualara.Core.Contract.Api.EavFields.Api.CreateEavFieldCommand command)
        {
            // These route strings must match those in CreateEavField exactly, because both methods
            // reach the same server operation.
            var t = _httpSender.PostAsync<Response<int>>(command, "financial", "financialEavFields", "createEavField");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<int> CreateEavField(Qualara.Core.Contract.Api.EavFields.Api.CreateEavFieldCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "financial", "financialEavFields", "createEavField");
            }
            catch (System.Exception ex)
            {
                // ToString puts the exception type, message, stack trace and any inner exceptions
                // into one warning.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the original exception with its stack trace intact, so the
                // caller sees the real failure after it has been logged.
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.IDataField>>> GetEavFieldsAsync(Qualara.Core.Contract.Api.EavFields.Api.GetEavFieldsRequest request)
        {
            // The query goes out as a posted body, not a GET, and the field list comes back inside
            // the Response.
            var t = _httpSender.PostAsync<Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.IDataField>>>(request, "financial", "financialEavFields", "getEavFields");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.IDataField>> GetEavFields(Qualara.Core.Contract.Api.EavFields.Api.GetEavFieldsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.IDataField>>>(request, "financial", "financialEavFields", "getEavFields");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.EavFieldType>>> GetEavFieldTypesAsync(Qualara.Core.Contract.Api.EavFields.Api.GetEavFieldTypesRequest request)
        {
            var t = _httpSender.PostAsync<Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.EavFieldType>>>(request, "financial", "financialEavFields", "getEavFieldTypes");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.EavFieldType>> GetEavFieldTypes(Qualara.Core.Contract.Api.EavFields.Api.GetEavFieldTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.EavFieldType>>>(request, "financial", "financialEavFields", "getEavFieldTypes");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> UpdateEavFieldAsync(Qualara.Core.Contract.Api.EavFields.Api.UpdateEavFieldCommand command)
        {
            var t = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "financial", "financialEavFields", "updateEavField");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<Qualara.Core.Contract.Api.Response.Result.Unit> UpdateEavField(Qualara.Core.Contract.Api.EavFields.Api.UpdateEavFieldCommand command)
        {
            try
            {
                // This is the blocking update, and its reply type is written out in full because
                // this file does not import the Result namespace.
                return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "financial", "financialEavFields", "updateEavField");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
