/*
 * Exposes the financial custom field and EAV field actions of the service as HTTP POSTs under
 * "financial" and "financialCustomField", each in an asynchronous and a synchronous form. Every
 * method forwards its command or request object to the inherited IHttpSender and returns the typed
 * Response<T> unchanged. The asynchronous forms return the sender's task without catching
 * anything. The synchronous forms log any exception as a warning before rethrowing it. Create,
 * update and remove go through the same POST route shape as the reads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// The base class is closed over the asynchronous interface, while this class implements both
    /// interfaces, so the two method sets must match their declarations there.
    /// </summary>
    internal class FinancialCustomFieldApiServiceClient : WebClient<IFinancialCustomFieldApiServiceAsyncClient>, IFinancialCustomFieldApiServiceAsyncClient, IFinancialCustomFieldApiServiceClient
    {

        public FinancialCustomFieldApiServiceClient(WebClientConfiguration config, ILog<FinancialCustomFieldApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        /// <summary>
        /// Returns this same instance, so Service and the synchronous interface share one object
        /// and one sender.
        /// </summary>
        public override IFinancialCustomFieldApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// Creation expects an int payload from the server, which is passed through here without
        /// change.
        /// </summary>
        public Task<Response<int>> CreateFinancialCustomFieldAsync(CreateFinancialCustomFieldCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "financial", "financialCustomField", "createFinancialCustomField");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// The try block only records failures: the exception is logged in full and then rethrown
        /// unchanged.
        /// </summary>
        public Response<int> CreateFinancialCustomField(CreateFinancialCustomFieldCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "financial", "financialCustomField", "createFinancialCustomField");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// The payload is typed as a list of the IDataField interface, so the sender must produce a
        /// concrete element type for each entry. The client itself does no conversion.
        /// </summary>
        public Task<Response<IList<IDataField>>> GetFinancialCustomFieldsAsync(GetFinancialCustomFieldsRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<IDataField>>>(request, "financial", "financialCustomField", "getFinancialCustomFields");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<IList<IDataField>> GetFinancialCustomFields(GetFinancialCustomFieldsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<IDataField>>>(request, "financial", "financialCustomField", "getFinancialCustomFields");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// The field type descriptors are fetched with the same POST route shape as the field
        /// lists, under their own action name.
        /// </summary>
        public Task<Response<IList<FieldTypeDescriptor>>> GetFinancialCustomFieldTypesAsync(GetFinancialCustomFieldTypesRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<FieldTypeDescriptor>>>(request, "financial", "financialCustomField", "getFinancialCustomFieldTypes");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<IList<FieldTypeDescriptor>> GetFinancialCustomFieldTypes(GetFinancialCustomFieldTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<FieldTypeDescriptor>>>(request, "financial", "financialCustomField", "getFinancialCustomFieldTypes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        public Task<Response<IList<EavField>>> GetFinancialEavFieldsAsync(GetFinancialEavFieldsRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<EavField>>>(request, "financial", "financialCustomField", "getFinancialEavFields");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<IList<EavField>> GetFinancialEavFields(GetFinancialEavFieldsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<EavField>>>(request, "financial", "financialCustomField", "getFinancialEavFields");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// The usage answer is nested three levels deep, as a GetResult holding an EntityUsage
        /// keyed by FinancialEavFieldUsageKind, and all of it is returned as received.
        /// </summary>
        public Task<Response<GetResult<EntityUsage<FinancialEavFieldUsageKind>>>> GetFinancialEavFieldUsageAsync(GetFinancialEavFieldUsageRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<EntityUsage<FinancialEavFieldUsageKind>>>>(request, "financial", "financialCustomField", "getFinancialEavFieldUsage");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<GetResult<EntityUsage<FinancialEavFieldUsageKind>>> GetFinancialEavFieldUsage(GetFinancialEavFieldUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EntityUsage<FinancialEavFieldUsageKind>>>>(request, "financial", "financialCustomField", "getFinancialEavFieldUsage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// The payload is a CommandResult&lt;DeleteResultCode&gt;, so the outcome of the removal
        /// sits one level inside the Response wrapper rather than being a Unit.
        /// </summary>
        public Task<Response<CommandResult<DeleteResultCode>>> RemoveFinancialEavFieldAsync(RemoveFinancialEavFieldCommand command)
        {
            var response = _httpSender.PostAsync<Response<CommandResult<DeleteResultCode>>>(command, "financial", "financialCustomField", "removeFinancialEavField");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<CommandResult<DeleteResultCode>> RemoveFinancialEavField(RemoveFinancialEavFieldCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CommandResult<DeleteResultCode>>>(command, "financial", "financialCustomField", "removeFinancialEavField");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        /// <summary>
        /// Updates expect only a Unit payload, so any feedback beyond success or failure is carried
        /// by the Response wrapper itself.
        /// </summary>
        public Task<Response<Unit>> UpdateFinancialCustomFieldAsync(UpdateFinancialCustomFieldCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "financialCustomField", "updateFinancialCustomField");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<Unit> UpdateFinancialCustomField(UpdateFinancialCustomFieldCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "financialCustomField", "updateFinancialCustomField");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }
    }
}
