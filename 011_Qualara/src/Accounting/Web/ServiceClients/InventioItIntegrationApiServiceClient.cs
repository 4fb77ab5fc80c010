/*
 * Wraps the accounting service's InventioItIntegration endpoints as client calls. They cover
 * creating, reading and updating integration settings and fetching account, department and journal
 * lists. Each operation has a blocking method and a Task method. Both post the same request or
 * command object to the route "accounting", "inventioItIntegration" plus the operation name
 * through the IHttpSender from the WebClient base. Only the blocking forms catch exceptions,
 * logging each as a warning and then rethrowing it. Listing calls return their data inside
 * InventioItApiResult nested in Response, so callers unwrap two layers.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Internal by default. Like the other clients here, one instance implements both the async and
    /// the blocking interface.
    /// </summary>
    class
        InventioItIntegrationApiServiceClient : WebClient<IInventioItIntegrationApiServiceAsyncClient>,
        IInventioItIntegrationApiServiceAsyncClient, IInventioItIntegrationApiServiceClient
    {
        public InventioItIntegrationApiServiceClient(WebClientConfiguration config,
            ILog<InventioItIntegrationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// The async interface is implemented by this class, so Service simply returns the current
        /// instance.
        /// </summary>
        public override IInventioItIntegrationApiServiceAsyncClient Service => this;

        /// <summary>
        /// Creating settings returns a CreateResult inside Response rather than the settings
        /// object. Reading them back needs the settings query below.
        /// </summary>
        public Task<Response<CreateResult>> CreateInventioItIntegrationSettingsAsync(
            CreateInventioItIntegrationSettingsCommand command)
        {
            var task =
                _httpSender.PostAsync<Response<CreateResult>>(command, "accounting", "inventioItIntegration",
                    "createInventioItIntegrationSettings");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateInventioItIntegrationSettings(
            CreateInventioItIntegrationSettingsCommand command)
        {
            try
            {
                return _httpSender
                    .Post<Response<CreateResult>>(command, "accounting", "inventioItIntegration",
                        "createInventioItIntegrationSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Accounts arrive as an IList of InventioItAccountModel inside InventioItApiResult, inside
        /// Response. The call is still a POST even though it only reads.
        /// </summary>
        public Task<Response<InventioItApiResult<IList<InventioItAccountModel>>>> GetInventioItAccountsAsync(
            GetInventioItAccountsRequest request)
        {
            var task =
                _httpSender.PostAsync<Response<InventioItApiResult<IList<InventioItAccountModel>>>>(request, "accounting", "inventioItIntegration", "getInventioItAccounts");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<InventioItApiResult<IList<InventioItAccountModel>>> GetInventioItAccounts(
            GetInventioItAccountsRequest request)
        {
            try
            {
                return _httpSender
                    .Post<Response<InventioItApiResult<IList<InventioItAccountModel>>>>(request, "accounting", "inventioItIntegration",
                        "getInventioItAccounts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Departments use the dimension-value model type, not a department-specific one, so code
        /// consuming this list handles InventioItDimensionValueModel items.
        /// </summary>
        public Task<Response<InventioItApiResult<IList<InventioItDimensionValueModel>>>> GetInventioItDepartmentsAsync(GetInventioItDepartmentsRequest request)
        {
            var task =
                _httpSender.PostAsync<Response<InventioItApiResult<IList<InventioItDimensionValueModel>>>>(request,
                    "accounting", "inventioItIntegration", "getInventioItDepartments");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<InventioItApiResult<IList<InventioItDimensionValueModel>>> GetInventioItDepartments(
            GetInventioItDepartmentsRequest request)
        {
            try
            {
                // Same route as the async twin. The only difference is that this call blocks and
                // has the logging wrapper around it.
                return _httpSender
                    .Post<Response<InventioItApiResult<IList<InventioItDimensionValueModel>>>>(request,
                        "accounting",
                        "inventioItIntegration", "getInventioItDepartments");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The settings are looked up by the request object's accounting metadata record. The
        /// result comes wrapped in GetResult inside Response.
        /// </summary>
        public Task<Response<GetResult<InventioItIntegrationSettings>>>
            GetInventioItIntegrationSettingsForAccountingMetadataRecordAsync(
            GetInventioItIntegrationSettingsForAccountingMetadataRecordRequest request)
        {
            var task =
                _httpSender.PostAsync<Response<GetResult<InventioItIntegrationSettings>>>(request, "accounting", "inventioItIntegration",
                    "getInventioItIntegrationSettingsForAccountingMetadataRecord");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<InventioItIntegrationSettings>>
            GetInventioItIntegrationSettingsForAccountingMetadataRecord(
            GetInventioItIntegrationSettingsForAccountingMetadataRecordRequest request)
        {
            try
            {
                return _httpSender
                    .Post<Response<GetResult<InventioItIntegrationSettings>>>(request,
                        "accounting",
                        "inventioItIntegration", "getInventioItIntegrationSettingsForAccountingMetadataRecord");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Journals come back as reference objects in an IList, wrapped like the other listing
        /// calls.
        /// </summary>
        public Task<Response<InventioItApiResult<IList<InventioItJournalReference>>>> GetInventioItJournalsAsync(
            GetInventioItJournalsRequest request)
        {
            var task =
                _httpSender.PostAsync<Response<InventioItApiResult<IList<InventioItJournalReference>>>>(request,
                    "accounting",
                    "inventioItIntegration", "getInventioItJournals");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<InventioItApiResult<IList<InventioItJournalReference>>> GetInventioItJournals(
            GetInventioItJournalsRequest request)
        {
            try
            {
                return _httpSender
                    .Post<Response<InventioItApiResult<IList<InventioItJournalReference>>>>(request, "accounting",
                        "inventioItIntegration",
                        "getInventioItJournals");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The update returns Response of Unit, so success or failure is carried by the wrapper
        /// alone and no settings data comes back.
        /// </summary>
        public Task<Response<Unit>> UpdateInventioItIntegrationSettingsAsync(
            UpdateInventioItIntegrationSettingsCommand command)
        {
            var task =
                _httpSender.PostAsync<Response<Unit>>(command, "accounting", "inventioItIntegration",
                    "updateInventioItIntegrationSettings");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateInventioItIntegrationSettings(UpdateInventioItIntegrationSettingsCommand command)
        {
            try
            {
                return _httpSender
                    .Post<Response<Unit>>(command, "accounting", "inventioItIntegration",
                        "updateInventioItIntegrationSettings");
            }
            catch (Exception ex)
            {
                // Logs the full exception text as a warning, including stack and inner exceptions,
                // and then the bare throw passes the same exception up unchanged.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
