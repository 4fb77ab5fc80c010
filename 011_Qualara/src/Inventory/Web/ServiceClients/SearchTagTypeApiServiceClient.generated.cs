/*
 * Gives the inventory service's five search-tag-type operations the same paired shape as the other
 * clients. Each operation has a task-returning method that hands back the sender's task untouched,
 * and a blocking method that wraps the same call in a handler that logs a warning and rethrows.
 * Each pair posts its argument under "inventory" and "searchTagType" with the operation's own
 * name. The reply is decoded into the Response type named in the call. The class declares no
 * fields, so it relies only on the sender and logger supplied by the WebClient base.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class SearchTagTypeApiServiceClient : WebClient<ISearchTagTypeApiServiceAsyncClient>, ISearchTagTypeApiServiceAsyncClient, ISearchTagTypeApiServiceClient
    {
        #region Implementation of ISearchTagTypeApi

        public SearchTagTypeApiServiceClient(WebClientConfiguration config, ILog<SearchTagTypeApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Async interface of WebClient
        /// </summary>
        public override ISearchTagTypeApiServiceAsyncClient Service => this;

        /// <summary>
        ///  Async Method  CreateSearchTagType
        /// </summary>
        public Task<Response<int>> CreateSearchTagTypeAsync(CreateSearchTagTypeCommand command)
        {
            // Apart from the "searchTagType" area and the command type, this call matches
            // CreateSearchTag, and it also decodes the reply as Response<int>.
            var postAsync = _httpSender.PostAsync<Response<int>>(command, "inventory", "searchTagType", "createSearchTagType");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method CreateSearchTagType
        /// </summary>
        public Response<int> CreateSearchTagType(CreateSearchTagTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "inventory", "searchTagType", "createSearchTagType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  DeleteSearchTagType
        /// </summary>
        public Task<Response<DeleteSearchTagTypeResult>> DeleteSearchTagTypeAsync(DeleteSearchTagTypeCommand command)
        {
            // Delete decodes into a dedicated DeleteSearchTagTypeResult, whereas search-tag
            // deletion uses DeleteResultCode, so code handling the two delete results cannot be
            // shared without adaptation.
            var postAsync = _httpSender.PostAsync<Response<DeleteSearchTagTypeResult>>(command, "inventory", "searchTagType", "deleteSearchTagType");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method DeleteSearchTagType
        /// </summary>
        public Response<DeleteSearchTagTypeResult> DeleteSearchTagType(DeleteSearchTagTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteSearchTagTypeResult>>(command, "inventory", "searchTagType", "deleteSearchTagType");
            }
            catch (Exception ex)
            {
                // The exception is logged with its full text and rethrown unchanged. The blocking
                // caller therefore receives the sender's original exception, not a failed
                // Response.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  GetAllSearchTagTypes
        /// </summary>
        public Task<Response<IList<SearchTagType>>> GetAllSearchTagTypesAsync(GetAllSearchTagTypesRequest request)
        {
            // This read is sent as a POST with the request object, and its reply is decoded as an
            // IList of SearchTagType.
            var postAsync = _httpSender.PostAsync<Response<IList<SearchTagType>>>(request, "inventory", "searchTagType", "getAllSearchTagTypes");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method GetAllSearchTagTypes
        /// </summary>
        public Response<IList<SearchTagType>> GetAllSearchTagTypes(GetAllSearchTagTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<SearchTagType>>>(request, "inventory", "searchTagType", "getAllSearchTagTypes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  GetSearchTagType
        /// </summary>
        public Task<Response<GetResult<SearchTagType>>> GetSearchTagTypeAsync(GetSearchTagTypeRequest request)
        {
            // The single type comes back inside GetResult, which is itself wrapped in the Response
            // envelope.
            var postAsync = _httpSender.PostAsync<Response<GetResult<SearchTagType>>>(request, "inventory", "searchTagType", "getSearchTagType");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method GetSearchTagType
        /// </summary>
        public Response<GetResult<SearchTagType>> GetSearchTagType(GetSearchTagTypeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SearchTagType>>>(request, "inventory", "searchTagType", "getSearchTagType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  UpdateSearchTagType
        /// </summary>
        public Task<Response<Unit>> UpdateSearchTagTypeAsync(UpdateSearchTagTypeCommand command)
        {
            // Update returns Response<Unit>. The async and blocking versions must keep the same
            // "updateSearchTagType" string so that both reach the same operation.
            var postAsync = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "searchTagType", "updateSearchTagType");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method UpdateSearchTagType
        /// </summary>
        public Response<Unit> UpdateSearchTagType(UpdateSearchTagTypeCommand command)
        {
            try
            {
                // Any exception from Post leaves this method only through the catch below, after
                // it has been logged.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "searchTagType", "updateSearchTagType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion
    }
}
