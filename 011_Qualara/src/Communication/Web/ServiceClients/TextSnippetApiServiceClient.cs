/*
 * Exposes the remote text snippet and text command operations of the communication service as
 * typed calls, each in an asynchronous and a blocking form. Every method passes its request or
 * command unchanged to the inherited IHttpSender. It adds the route strings "communication",
 * "textSnippet" and an operation name equal to the method name in lower camel case. The method
 * returns the sender's typed Response as received. Blocking methods log any exception as a warning
 * and rethrow it; the asynchronous methods return the sender's task without catching, so errors
 * appear when the task is awaited. The class keeps no state between calls and imposes no call
 * order of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// Same shape as the SMS client. It derives from WebClient over the asynchronous interface and
    /// also implements the synchronous one, so a single instance answers both.
    /// </summary>
    internal class TextSnippetApiServiceClient : WebClient<ITextSnippetApiServiceAsyncClient>, ITextSnippetApiServiceAsyncClient, ITextSnippetApiServiceClient
    {
        #region Constructors

        /// <summary>
        /// The constructor stores nothing itself; config, log and sender are passed to the base
        /// class, which supplies _log and _httpSender.
        /// </summary>
        public TextSnippetApiServiceClient(WebClientConfiguration config, ILog<TextSnippetApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        #endregion


        #region Services

        /// <summary>
        /// Returns service proxies.
        /// </summary>
        public override ITextSnippetApiServiceAsyncClient Service => this;

        #endregion


        #region ITextSnippetApiServiceAsyncClient

        /// <summary>
        /// The result type Unit means the operation returns no value; only the Response wrapper
        /// comes back.
        /// </summary>
        public Task<Response<Unit>> ChangeTextSnippetOrderAsync(ChangeTextSnippetOrderCommand command)
        {
            Task<Response<Unit>> result = _httpSender.PostAsync<Response<Unit>>(command, "communication", "textSnippet", "changeTextSnippetOrder");
            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Blocking form. On failure the exception is logged at warning level and rethrown with a
        /// bare throw, so callers still get the original exception type and stack trace.
        /// </summary>
        public Response<Unit> ChangeTextSnippetOrder(ChangeTextSnippetOrderCommand command)
        {
            Response<Unit> result;
            try
            {
                result = _httpSender.Post<Response<Unit>>(command, "communication", "textSnippet", "changeTextSnippetOrder");
            }
            catch (Exception ex)
            {
                // ex.ToString() puts the message, inner exceptions and stack trace into a single
                // warning entry.
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// This method and IsTextSnippetUniqueAsync both return Response&lt;bool&gt;. Only the
        /// operation names checkTextCommandExists and isTextSnippetUnique tell them apart, so a
        /// mix-up in the route string would not be caught by the types.
        /// </summary>
        public Task<Response<bool>> CheckTextCommandExistsAsync(CheckTextCommandExistsRequest request)
        {
            Task<Response<bool>> result = _httpSender.PostAsync<Response<bool>>(request, "communication", "textSnippet", "checkTextCommandExists");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<bool> CheckTextCommandExists(CheckTextCommandExistsRequest request)
        {
            Response<bool> result;
            try
            {
                result = _httpSender.Post<Response<bool>>(request, "communication", "textSnippet", "checkTextCommandExists");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// Creating a text command returns a CreateResult, while CreateTextSnippetAsync below
        /// returns a plain int. Callers of the two must read different result shapes.
        /// </summary>
        public Task<Response<CreateResult>> CreateTextCommandAsync(CreateTextCommandCommand command)
        {
            Task<Response<CreateResult>> result = _httpSender.PostAsync<Response<CreateResult>>(command, "communication", "textSnippet", "createTextCommand");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<CreateResult> CreateTextCommand(CreateTextCommandCommand command)
        {
            Response<CreateResult> result;
            try
            {
                result = _httpSender.Post<Response<CreateResult>>(command, "communication", "textSnippet", "createTextCommand");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// Returns Response&lt;int&gt;. This client passes the number through as received and gives
        /// it no meaning of its own.
        /// </summary>
        public Task<Response<int>> CreateTextSnippetAsync(CreateTextSnippetCommand command)
        {
            Task<Response<int>> result = _httpSender.PostAsync<Response<int>>(command, "communication", "textSnippet", "createTextSnippet");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<int> CreateTextSnippet(CreateTextSnippetCommand command)
        {
            Response<int> result;
            try
            {
                result = _httpSender.Post<Response<int>>(command, "communication", "textSnippet", "createTextSnippet");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// DeleteResultCode arrives as the response payload, and any outcome it reports is passed
        /// on without being inspected.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteTextSnippetAsync(DeleteTextSnippetCommand command)
        {
            Task<Response<DeleteResultCode>> result = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "communication", "textSnippet", "deleteTextSnippet");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<DeleteResultCode> DeleteTextSnippet(DeleteTextSnippetCommand command)
        {
            Response<DeleteResultCode> result;
            try
            {
                result = _httpSender.Post<Response<DeleteResultCode>>(command, "communication", "textSnippet", "deleteTextSnippet");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// GetTextSnippet returns GetResult&lt;TextSnippet&gt; and GetTextSnippetForEdit returns
        /// GetResult&lt;TextSnippetResourceEditModel&gt;. They are separate remote operations with
        /// different payload types, not two views of one call.
        /// </summary>
        public Task<Response<GetResult<TextSnippet>>> GetTextSnippetAsync(GetTextSnippetRequest request)
        {
            Task<Response<GetResult<TextSnippet>>> result = _httpSender.PostAsync<Response<GetResult<TextSnippet>>>(request, "communication", "textSnippet", "getTextSnippet");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<GetResult<TextSnippet>> GetTextSnippet(GetTextSnippetRequest request)
        {
            Response<GetResult<TextSnippet>> result;
            try
            {
                result = _httpSender.Post<Response<GetResult<TextSnippet>>>(request, "communication", "textSnippet", "getTextSnippet");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        public Task<Response<DefinedLevelsInfo>> GetTextSnippetDefinedLevelsAsync(GetTextSnippetDefinedLevelsRequest request)
        {
            Task<Response<DefinedLevelsInfo>> result = _httpSender.PostAsync<Response<DefinedLevelsInfo>>(request, "communication", "textSnippet", "getTextSnippetDefinedLevels");
            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Blocking twin of GetTextSnippetDefinedLevelsAsync; the DefinedLevelsInfo is returned
        /// inside the Response exactly as Post produced it.
        /// </summary>
        public Response<DefinedLevelsInfo> GetTextSnippetDefinedLevels(GetTextSnippetDefinedLevelsRequest request)
        {
            Response<DefinedLevelsInfo> result;
            try
            {
                result = _httpSender.Post<Response<DefinedLevelsInfo>>(request, "communication", "textSnippet", "getTextSnippetDefinedLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// The descriptor list is returned as received from PostAsync, with no filtering or sorting
        /// here.
        /// </summary>
        public Task<Response<List<EntityDescriptor>>> GetTextSnippetDescriptorsAsync(GetTextSnippetDescriptorsRequest request)
        {
            Task<Response<List<EntityDescriptor>>> result = _httpSender.PostAsync<Response<List<EntityDescriptor>>>(request, "communication", "textSnippet", "getTextSnippetDescriptors");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<List<EntityDescriptor>> GetTextSnippetDescriptors(GetTextSnippetDescriptorsRequest request)
        {
            Response<List<EntityDescriptor>> result;
            try
            {
                result = _httpSender.Post<Response<List<EntityDescriptor>>>(request, "communication", "textSnippet", "getTextSnippetDescriptors");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        public Task<Response<GetResult<TextSnippetResourceEditModel>>> GetTextSnippetForEditAsync(GetTextSnippetForEditRequest request)
        {
            Task<Response<GetResult<TextSnippetResourceEditModel>>> result = _httpSender.PostAsync<Response<GetResult<TextSnippetResourceEditModel>>>(request, "communication", "textSnippet", "getTextSnippetForEdit");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<GetResult<TextSnippetResourceEditModel>> GetTextSnippetForEdit(GetTextSnippetForEditRequest request)
        {
            Response<GetResult<TextSnippetResourceEditModel>> result;
            try
            {
                result = _httpSender.Post<Response<GetResult<TextSnippetResourceEditModel>>>(request, "communication", "textSnippet", "getTextSnippetForEdit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// Paging input is whatever GetTextSnippetPageRequest holds. This client does not loop over
        /// pages, so reading several pages takes one call per page.
        /// </summary>
        public Task<Response<GetTextSnippetPageResult>> GetTextSnippetPageAsync(GetTextSnippetPageRequest request)
        {
            Task<Response<GetTextSnippetPageResult>> result = _httpSender.PostAsync<Response<GetTextSnippetPageResult>>(request, "communication", "textSnippet", "getTextSnippetPage");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<GetTextSnippetPageResult> GetTextSnippetPage(GetTextSnippetPageRequest request)
        {
            Response<GetTextSnippetPageResult> result;
            try
            {
                result = _httpSender.Post<Response<GetTextSnippetPageResult>>(request, "communication", "textSnippet", "getTextSnippetPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        public Task<Response<bool>> IsTextSnippetUniqueAsync(IsTextSnippetUniqueRequest request)
        {
            Task<Response<bool>> result = _httpSender.PostAsync<Response<bool>>(request, "communication", "textSnippet", "isTextSnippetUnique");
            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Blocking twin of IsTextSnippetUniqueAsync. The bool is only what the server answered for
        /// this request, since this client caches nothing.
        /// </summary>
        public Response<bool> IsTextSnippetUnique(IsTextSnippetUniqueRequest request)
        {
            Response<bool> result;
            try
            {
                result = _httpSender.Post<Response<bool>>(request, "communication", "textSnippet", "isTextSnippetUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// Updating a text command returns Unit, whereas UpdateTextSnippetAsync below returns a
        /// TextSnippetUpdateResult.
        /// </summary>
        public Task<Response<Unit>> UpdateTextCommandAsync(UpdateTextCommandCommand command)
        {
            Task<Response<Unit>> result = _httpSender.PostAsync<Response<Unit>>(command, "communication", "textSnippet", "updateTextCommand");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<Unit> UpdateTextCommand(UpdateTextCommandCommand command)
        {
            Response<Unit> result;
            try
            {
                result = _httpSender.Post<Response<Unit>>(command, "communication", "textSnippet", "updateTextCommand");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        public Task<Response<TextSnippetUpdateResult>> UpdateTextSnippetAsync(UpdateTextSnippetCommand command)
        {
            Task<Response<TextSnippetUpdateResult>> result = _httpSender.PostAsync<Response<TextSnippetUpdateResult>>(command, "communication", "textSnippet", "updateTextSnippet");
            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Last blocking method. Like the others, it returns the Response as received, and an
        /// exception from Post is logged and rethrown rather than turned into a failed Response.
        /// </summary>
        public Response<TextSnippetUpdateResult> UpdateTextSnippet(UpdateTextSnippetCommand command)
        {
            Response<TextSnippetUpdateResult> result;
            try
            {
                result = _httpSender.Post<Response<TextSnippetUpdateResult>>(command, "communication", "textSnippet", "updateTextSnippet");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        #endregion
    }
}
