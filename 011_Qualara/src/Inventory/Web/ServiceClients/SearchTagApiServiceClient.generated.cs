/*
 * Exposes eight search-tag operations of the inventory service, each as a pair of calls: one
 * returns a task and one blocks. Each call is a thin pass-through to the HTTP sender inherited
 * from WebClient. It posts its argument with "inventory", "searchTag" and an operation name, and
 * asks the sender to decode the reply into the Response type given as the generic argument.
 * Create, update and delete take command objects, while reads take request objects, but all of
 * them use POST. Only the blocking variants catch exceptions, logging each one as a warning and
 * rethrowing it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class SearchTagApiServiceClient : WebClient<ISearchTagApiServiceAsyncClient>, ISearchTagApiServiceAsyncClient, ISearchTagApiServiceClient
    {
        #region Implementation of ISearchTagApi

        public SearchTagApiServiceClient(WebClientConfiguration config, ILog<SearchTagApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Async interface of WebClient
        /// </summary>
        public override ISearchTagApiServiceAsyncClient Service => this;

        /// <summary>
        ///  Async Method  CreateSearchTag
        /// </summary>
        public Task<Response<int>> CreateSearchTagAsync(CreateSearchTagCommand command)
        {
            // The task from the sender is returned as is. Keep the Response<int> type argument and
            // the route strings identical to those in the blocking CreateSearchTag below. If only
            // one of them changed, the two variants would call different operations or decode the
            // same reply into different types.
            var postAsync = _httpSender.PostAsync<Response<int>>(command, "inventory", "searchTag", "createSearchTag");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method CreateSearchTag
        /// </summary>
        public Response<int> CreateSearchTag(CreateSearchTagCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "inventory", "searchTag", "createSearchTag");
            }
            catch (Exception ex)
            {
                // The full exception text is logged, then a bare throw rethrows it with its stack
                // trace intact. No Response object is built on failure, so the caller must handle
                // the exception itself.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  DeleteSearchTag
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteSearchTagAsync(DeleteSearchTagCommand command)
        {
            // Delete asks for a DeleteResultCode payload rather than Unit, so the reply carries a
            // result code inside the Response envelope.
            var postAsync = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "inventory", "searchTag", "deleteSearchTag");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method DeleteSearchTag
        /// </summary>
        public Response<DeleteResultCode> DeleteSearchTag(DeleteSearchTagCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "inventory", "searchTag", "deleteSearchTag");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  GetAllSearchTags
        /// </summary>
        public Task<Response<IList<SearchTag>>> GetAllSearchTagsAsync(GetAllSearchTagsRequest request)
        {
            // A read also goes out as a POST that carries the request object. Its reply is decoded
            // as an IList, while LookupSearchTags below asks for a concrete List.
            var postAsync = _httpSender.PostAsync<Response<IList<SearchTag>>>(request, "inventory", "searchTag", "getAllSearchTags");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method GetAllSearchTags
        /// </summary>
        public Response<IList<SearchTag>> GetAllSearchTags(GetAllSearchTagsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<SearchTag>>>(request, "inventory", "searchTag", "getAllSearchTags");
            }
            catch (Exception ex)
            {
                // For example, if Post throws while serving getAllSearchTags, the warning log
                // receives ex.ToString() and the same exception object then propagates to whoever
                // called GetAllSearchTags.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  GetSearchTag
        /// </summary>
        public Task<Response<GetResult<SearchTag>>> GetSearchTagAsync(GetSearchTagRequest request)
        {
            // The single tag comes back wrapped twice, first in GetResult and then in the Response
            // envelope, so callers unpack both layers.
            var postAsync = _httpSender.PostAsync<Response<GetResult<SearchTag>>>(request, "inventory", "searchTag", "getSearchTag");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method GetSearchTag
        /// </summary>
        public Response<GetResult<SearchTag>> GetSearchTag(GetSearchTagRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SearchTag>>>(request, "inventory", "searchTag", "getSearchTag");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  GetSearchTagPage
        /// </summary>
        public Task<Response<SearchTagPageResult>> GetSearchTagPageAsync(GetSearchTagPageRequest request)
        {
            // Paging decodes into its own SearchTagPageResult type instead of a list, so that type
            // defines the shape of the reply.
            var postAsync = _httpSender.PostAsync<Response<SearchTagPageResult>>(request, "inventory", "searchTag", "getSearchTagPage");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method GetSearchTagPage
        /// </summary>
        public Response<SearchTagPageResult> GetSearchTagPage(GetSearchTagPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SearchTagPageResult>>(request, "inventory", "searchTag", "getSearchTagPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  GetSearchTagUsage
        /// </summary>
        public Task<Response<GetResult<EntityUsage<SearchTagUsageKind>>>> GetSearchTagUsageAsync(GetSearchTagUsageRequest request)
        {
            // Usage data arrives as an EntityUsage parameterised by SearchTagUsageKind. Like a
            // single-item read, it is wrapped in GetResult.
            var postAsync = _httpSender.PostAsync<Response<GetResult<EntityUsage<SearchTagUsageKind>>>>(request, "inventory", "searchTag", "getSearchTagUsage");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method GetSearchTagUsage
        /// </summary>
        public Response<GetResult<EntityUsage<SearchTagUsageKind>>> GetSearchTagUsage(GetSearchTagUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EntityUsage<SearchTagUsageKind>>>>(request, "inventory", "searchTag", "getSearchTagUsage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  LookupSearchTags
        /// </summary>
        public Task<Response<List<SearchTag>>> LookupSearchTagsAsync(LookupSearchTagsRequest request)
        {
            var postAsync = _httpSender.PostAsync<Response<List<SearchTag>>>(request, "inventory", "searchTag", "lookupSearchTags");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method LookupSearchTags
        /// </summary>
        public Response<List<SearchTag>> LookupSearchTags(LookupSearchTagsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SearchTag>>>(request, "inventory", "searchTag", "lookupSearchTags");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  UpdateSearchTag
        /// </summary>
        public Task<Response<Unit>> UpdateSearchTagAsync(UpdateSearchTagCommand command)
        {
            // Update decodes into Response<Unit>, so the reply has no payload beyond the envelope
            // itself.
            var postAsync = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "searchTag", "updateSearchTag");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method UpdateSearchTag
        /// </summary>
        public Response<Unit> UpdateSearchTag(UpdateSearchTagCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "searchTag", "updateSearchTag");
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
