/*
 * Forwards the BCMicrosoftCloud integration operations (settings create, read and update,
 * dimension, dimension value and journal lookups, and company id validation) to the remote
 * accounting service over HTTP POST. Each operation is offered both as an awaitable call returning
 * the sender's task and as a blocking call, and both forms send the same object to the same
 * controller and action strings. Several replies are nested two deep: the service's Response
 * envelope wraps a BCMicrosoftCloudApiProxyResponse that holds the list, so callers must unwrap
 * both layers. The blocking forms log a warning and rethrow on failure, while the awaitable forms
 * leave exceptions to the task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Serves as both the asynchronous and the blocking client; the base class is typed only by the
    /// asynchronous interface.
    /// </summary>
    internal class BCMicrosoftCloudIntegrationApiServiceClient
        : WebClient<IBCMicrosoftCloudIntegrationApiServiceAsyncClient>, IBCMicrosoftCloudIntegrationApiServiceAsyncClient, IBCMicrosoftCloudIntegrationApiServiceClient
    {
        /// <summary>
        /// Passes configuration, logger and sender straight to the base; the methods use them
        /// through the inherited _httpSender and _log members.
        /// </summary>
        public BCMicrosoftCloudIntegrationApiServiceClient(WebClientConfiguration config, ILog<BCMicrosoftCloudIntegrationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returns this object, so code that goes through the base class's Service property calls
        /// the methods defined below.
        /// </summary>
        public override IBCMicrosoftCloudIntegrationApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// The controller string is bcMicrosoftCloudIntegration and the action is the camel-cased
        /// method name without Async. Renaming either in only one of the two forms splits them
        /// across endpoints.
        /// </summary>
        public Task<Response<CreateResult>> CreateBCMicrosoftCloudIntegrationSettingsAsync(CreateBCMicrosoftCloudIntegrationSettingsCommand command)
        {
            var response = _httpSender.PostAsync<Response<CreateResult>>(command, "accounting", "bcMicrosoftCloudIntegration", "createBCMicrosoftCloudIntegrationSettings");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<CreateResult> CreateBCMicrosoftCloudIntegrationSettings(CreateBCMicrosoftCloudIntegrationSettingsCommand command)
        {
            // Logs the exception's full text as a warning, then uses a bare throw, which keeps the
            // original exception and stack trace for the caller.
            try
                {
                    return _httpSender.Post<Response<CreateResult>>(command, "accounting", "bcMicrosoftCloudIntegration", "createBCMicrosoftCloudIntegrationSettings");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// The list arrives inside a BCMicrosoftCloudApiProxyResponse, which in turn sits inside
        /// the Response envelope, so a caller checks the envelope first and then reads the inner
        /// proxy response.
        /// </summary>
        public Task<Response<BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudDimensionReference>>>> GetBCMicrosoftCloudDimensionsAsync(GetBCMicrosoftCloudDimensionsRequest request)
        {
            var response = _httpSender.PostAsync<Response<BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudDimensionReference>>>>(request, "accounting", "bcMicrosoftCloudIntegration", "getBCMicrosoftCloudDimensions");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudDimensionReference>>> GetBCMicrosoftCloudDimensions(GetBCMicrosoftCloudDimensionsRequest request)
        {
            try
                {
                    return _httpSender.Post<Response<BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudDimensionReference>>>>(request, "accounting", "bcMicrosoftCloudIntegration", "getBCMicrosoftCloudDimensions");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// The result type is spelled GetBcMicrosoftCloudDimensionValuesResult, in different casing
        /// from the request and action names, so a search for one spelling misses the other.
        /// </summary>
        public Task<Response<GetBcMicrosoftCloudDimensionValuesResult>> GetBCMicrosoftCloudDimensionValuesAsync(GetBCMicrosoftCloudDimensionValuesRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetBcMicrosoftCloudDimensionValuesResult>>(request, "accounting", "bcMicrosoftCloudIntegration", "getBCMicrosoftCloudDimensionValues");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<GetBcMicrosoftCloudDimensionValuesResult> GetBCMicrosoftCloudDimensionValues(GetBCMicrosoftCloudDimensionValuesRequest request)
        {
            try
                {
                    return _httpSender.Post<Response<GetBcMicrosoftCloudDimensionValuesResult>>(request, "accounting", "bcMicrosoftCloudIntegration", "getBCMicrosoftCloudDimensionValues");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Looks up settings by accounting metadata record; the settings arrive wrapped in
        /// GetResult inside the envelope.
        /// </summary>
        public Task<Response<GetResult<BCMicrosoftCloudIntegrationSettings>>> GetBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecordAsync(GetBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecordRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<BCMicrosoftCloudIntegrationSettings>>>(request, "accounting", "bcMicrosoftCloudIntegration", "getBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecord");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<GetResult<BCMicrosoftCloudIntegrationSettings>> GetBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecord(GetBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecordRequest request)
        {
            try
                {
                    return _httpSender.Post<Response<GetResult<BCMicrosoftCloudIntegrationSettings>>>(request, "accounting", "bcMicrosoftCloudIntegration", "getBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecord");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Journals come back in the same two-layer shape as the dimensions: an IList inside the
        /// proxy response inside the envelope.
        /// </summary>
        public Task<Response<BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudJournalReference>>>> GetBCMicrosoftCloudJournalsAsync(GetBCMicrosoftCloudJournalsRequest request)
        {
            var response = _httpSender.PostAsync<Response<BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudJournalReference>>>>(request, "accounting", "bcMicrosoftCloudIntegration", "getBCMicrosoftCloudJournals");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudJournalReference>>> GetBCMicrosoftCloudJournals(GetBCMicrosoftCloudJournalsRequest request)
        {
            try
                {
                    return _httpSender.Post<Response<BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudJournalReference>>>>(request, "accounting", "bcMicrosoftCloudIntegration", "getBCMicrosoftCloudJournals");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// The validity check is a read but still goes out as POST, and it yields a bool inside the
        /// envelope.
        /// </summary>
        public Task<Response<bool>> GetIsValidBCMicrosoftCloudCompanyIdAsync(GetIsValidBCMicrosoftCloudCompanyIdRequest request)
        {
            var response = _httpSender.PostAsync<Response<bool>>(request, "accounting", "bcMicrosoftCloudIntegration", "getIsValidBCMicrosoftCloudCompanyId");
            response.ConfigureAwait(false);
            return response;
            }

        /// <summary>
        /// A thrown exception is logged and rethrown unchanged, so the caller never receives a
        /// false result in its place.
        /// </summary>
        public Response<bool> GetIsValidBCMicrosoftCloudCompanyId(GetIsValidBCMicrosoftCloudCompanyIdRequest request)
        {
            try
                {
                    return _httpSender.Post<Response<bool>>(request, "accounting", "bcMicrosoftCloudIntegration", "getIsValidBCMicrosoftCloudCompanyId");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Unit as the generic argument means the update returns no value beyond the envelope's
        /// outcome.
        /// </summary>
        public Task<Response<Unit>> UpdateBCMicrosoftCloudIntegrationSettingsAsync(UpdateBCMicrosoftCloudIntegrationSettingsCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "bcMicrosoftCloudIntegration", "updateBCMicrosoftCloudIntegrationSettings");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<Unit> UpdateBCMicrosoftCloudIntegrationSettings(UpdateBCMicrosoftCloudIntegrationSettingsCommand command)
        {
            try
                {
                    return _httpSender.Post<Response<Unit>>(command, "accounting", "bcMicrosoftCloudIntegration", "updateBCMicrosoftCloudIntegrationSettings");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

    }
}
