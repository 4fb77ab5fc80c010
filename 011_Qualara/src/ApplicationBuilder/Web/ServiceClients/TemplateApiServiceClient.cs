/*
 * Wraps the template operations of the app-builder API as HTTP POST calls, and offers each one in
 * an awaitable form and a blocking form. Every method hands its request or command object to the
 * inherited HTTP sender with the fixed route strings "appBuilder" and "template" plus an operation
 * name. It returns the sender's typed Response without inspecting it. The blocking forms log any
 * exception as a warning and rethrow it, while the async forms return the sender's task untouched,
 * so their failures reach the awaiting caller without being logged here.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// One instance implements both the async and the blocking client interface, so a caller
    /// resolved through either one reaches the same methods and the same sender. The base WebClient
    /// is typed on the async interface.
    /// </summary>
    internal class TemplateApiServiceClient : WebClient<ITemplateApiServiceAsyncClient>, ITemplateApiServiceAsyncClient, ITemplateApiServiceClient
    {
        /// <summary>
        /// The constructor does no work of its own. The _httpSender and _log used by every method
        /// below are inherited from the base class and are not declared here.
        /// </summary>
        public TemplateApiServiceClient(WebClientConfiguration config,
            ILog<TemplateApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service resolves to this same object, so code that reaches the client through the base
        /// type's Service member calls the methods below directly.
        /// </summary>
        public override ITemplateApiServiceAsyncClient Service => this;

        /// <summary>
        /// Each Async method in this class has this shape: the POST is started and its task is
        /// returned with no try/catch. Any failure therefore reaches the caller through the call or
        /// the task, and none of it is logged here.
        /// </summary>
        public Task<Response<bool>> CheckFeatureSelectedForTemplateAsync(CheckFeatureSelectedForTemplateRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "appBuilder", "template", "checkFeatureSelectedForTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// This blocking counterpart passes the same three route strings as the async method above,
        /// so both forms reach one endpoint and return the same Response shape.
        /// </summary>
        public Response<bool> CheckFeatureSelectedForTemplate(CheckFeatureSelectedForTemplateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "appBuilder", "template", "checkFeatureSelectedForTemplate");
            }
            catch (System.Exception ex)
            {
                // ToString is logged rather than Message, so the warning holds the exception type,
                // the message, any inner exceptions and the stack trace.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the original exception with its stack trace intact.
                // Logging only adds a record and never swallows the error.
                throw;
            }
        }

        public Task<Response<int>> CreateTemplateAsync(CreateTemplateCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "appBuilder", "template", "createTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> CreateTemplate(CreateTemplateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "appBuilder", "template", "createTemplate");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Delete carries Unit as its payload, so there is no data to read back. Whatever outcome
        /// the server reports travels in the Response wrapper alone.
        /// </summary>
        public Task<Response<Unit>> DeleteTemplateAsync(DeleteTemplateCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "template", "deleteTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> DeleteTemplate(DeleteTemplateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "template", "deleteTemplate");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads are also sent with PostAsync and carry the whole request object, just like the
        /// commands.
        /// </summary>
        public Task<Response<Template>> GetTemplateAsync(GetTemplateRequest request)
        {
            var task = _httpSender.PostAsync<Response<Template>>(request, "appBuilder", "template", "getTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Template> GetTemplate(GetTemplateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<Template>>(request, "appBuilder", "template", "getTemplate");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike GetTemplate, the by-name lookup wraps the template in GetResult inside the
        /// Response, so callers unwrap two levels to reach it.
        /// </summary>
        public Task<Response<GetResult<Template>>> GetTemplateByNameAsync(GetTemplateByNameRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<Template>>>(request, "appBuilder", "template", "getTemplateByName");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<Template>> GetTemplateByName(GetTemplateByNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Template>>>(request, "appBuilder", "template", "getTemplateByName");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<List<Template>>> GetTemplatesAsync(GetTemplatesRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<Template>>>(request, "appBuilder", "template", "getTemplates");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<List<Template>> GetTemplates(GetTemplatesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<Template>>>(request, "appBuilder", "template", "getTemplates");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<bool>> IsTemplateNameUniqueAsync(IsTemplateNameUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "appBuilder", "template", "isTemplateNameUnique");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Uniqueness is decided by the server. Nothing is cached in this client, so every call
        /// posts a fresh request, and two calls can get different answers if templates change in
        /// between.
        /// </summary>
        public Response<bool> IsTemplateNameUnique(IsTemplateNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "appBuilder", "template", "isTemplateNameUnique");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateTemplateAsync(UpdateTemplateCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "template", "updateTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Like the other blocking wrappers, this one has no retry. One failed post means one
        /// warning and one rethrown exception.
        /// </summary>
        public Response<Unit> UpdateTemplate(UpdateTemplateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "template", "updateTemplate");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
