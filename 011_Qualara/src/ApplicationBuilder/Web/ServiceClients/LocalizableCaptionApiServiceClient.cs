/*
 * Exposes the localizable caption operations of the application-builder API as task-returning and
 * blocking pairs: create, update, delete, fetch one, fetch many, and a uniqueness check. Each
 * method passes its argument to the inherited HTTP sender with "appBuilder", "localizableCaption"
 * and the operation name, and returns the typed response exactly as received. Service returns the
 * instance itself, so the base class's async view and the sync interface are the same object. Only
 * the blocking methods log: they write the exception text as a warning and then rethrow.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// Because the class is internal, it cannot be named outside its assembly, so callers there
    /// hold it through its interfaces or its base type.
    /// </summary>
    internal class LocalizableCaptionApiServiceClient : WebClient<ILocalizableCaptionApiServiceAsyncClient>, ILocalizableCaptionApiServiceAsyncClient, ILocalizableCaptionApiServiceClient
    {
        public LocalizableCaptionApiServiceClient(WebClientConfiguration config, ILog<LocalizableCaptionApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override ILocalizableCaptionApiServiceAsyncClient Service
        {
            get { return this; }
        }

        

        /// <summary>
        /// Creation returns a plain Response&lt;int&gt; rather than a CreateResult, and the integer
        /// is passed through to the caller untouched.
        /// </summary>
        public Task<Response<int>> CreateLocalizableCaptionAsync(CreateLocalizableCaptionCommand command)
        {
            var result = _httpSender.PostAsync<Response<int>>(command, "appBuilder", "localizableCaption", "createLocalizableCaption");
            result.ConfigureAwait(false);
            return result;
        }
        

        /// <summary>
        /// A failure here is logged as a warning and rethrown with its original stack trace, so
        /// callers still see the sender's exception.
        /// </summary>
        public Response<int> CreateLocalizableCaption(CreateLocalizableCaptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "appBuilder", "localizableCaption", "createLocalizableCaption");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// Deletion has no payload, so the Unit response carries only the wrapper.
        /// </summary>
        public Task<Response<Unit>> DeleteLocalizableCaptionAsync(DeleteLocalizableCaptionCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "localizableCaption", "deleteLocalizableCaption");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<Unit> DeleteLocalizableCaption(DeleteLocalizableCaptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "localizableCaption", "deleteLocalizableCaption");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// The single fetch yields a LocalizableCaptionWithResourceEditModel inside GetResult,
        /// which is a different type from the LocalizableCaption items that the list call returns.
        /// </summary>
        public Task<Response<GetResult<LocalizableCaptionWithResourceEditModel>>> GetLocalizableCaptionAsync(GetLocalizableCaptionRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<LocalizableCaptionWithResourceEditModel>>>(request, "appBuilder", "localizableCaption", "getLocalizableCaption");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<GetResult<LocalizableCaptionWithResourceEditModel>> GetLocalizableCaption(GetLocalizableCaptionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<LocalizableCaptionWithResourceEditModel>>>(request, "appBuilder", "localizableCaption", "getLocalizableCaption");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// The list call returns each caption inside a KeyedResult keyed by an int, and all of them
        /// are collected into a single List in one response.
        /// </summary>
        public Task<Response<List<KeyedResult<int, LocalizableCaption>>>> GetLocalizableCaptionsAsync(GetLocalizableCaptionsRequest request)
        {
            var result = _httpSender.PostAsync<Response<List<KeyedResult<int, LocalizableCaption>>>>(request, "appBuilder", "localizableCaption", "getLocalizableCaptions");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<List<KeyedResult<int, LocalizableCaption>>> GetLocalizableCaptions(GetLocalizableCaptionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<int, LocalizableCaption>>>>(request, "appBuilder", "localizableCaption", "getLocalizableCaptions");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// The server answers the uniqueness question as Response&lt;bool&gt;; nothing is checked
        /// or cached locally, so every call is a separate trip through the sender.
        /// </summary>
        public Task<Response<bool>> IsLocalizableCaptionUniqueAsync(IsLocalizableCaptionUniqueRequest request)
        {
            var result = _httpSender.PostAsync<Response<bool>>(request, "appBuilder", "localizableCaption", "isLocalizableCaptionUnique");
            result.ConfigureAwait(false);
            return result;
        }
        

        /// <summary>
        /// Same route as the async check, but any exception is written to the log as a warning
        /// before it propagates.
        /// </summary>
        public Response<bool> IsLocalizableCaptionUnique(IsLocalizableCaptionUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "appBuilder", "localizableCaption", "isLocalizableCaptionUnique");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// An update, like a delete, comes back as Response&lt;Unit&gt; with no data of its own.
        /// </summary>
        public Task<Response<Unit>> UpdateLocalizableCaptionAsync(UpdateLocalizableCaptionCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "localizableCaption", "updateLocalizableCaption");
            result.ConfigureAwait(false);
            return result;
        }
        

        /// <summary>
        /// The blocking update follows the same log-and-rethrow pattern as every other blocking
        /// method in this client.
        /// </summary>
        public Response<Unit> UpdateLocalizableCaption(UpdateLocalizableCaptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "localizableCaption", "updateLocalizableCaption");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

    }
}
