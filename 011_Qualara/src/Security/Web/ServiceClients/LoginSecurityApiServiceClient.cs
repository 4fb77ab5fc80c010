/*
 * Sends login-security operations to a remote service: filtered IP address maintenance, login
 * audit pages and the login security settings. Each goes as a POST through the shared IHttpSender
 * with the segments "security", "loginSecurity" and an action name. Every operation has an async
 * form that returns the sender's task as is, and a blocking form that logs any exception as a
 * warning and rethrows it. The class is both the async and the blocking client, and Service
 * returns the instance itself.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    internal class LoginSecurityApiServiceClient : WebClient<ILoginSecurityApiServiceAsyncClient>,
        ILoginSecurityApiServiceAsyncClient,
        ILoginSecurityApiServiceClient
    {
        /// <summary>
        /// All dependencies pass straight to the base WebClient. The _httpSender and _log used in
        /// every method are inherited from it, since this class declares no fields.
        /// </summary>
        public LoginSecurityApiServiceClient(
            WebClientConfiguration config,
            ILog<LoginSecurityApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }
    
        /// <summary>
        /// Pointing Service at this keeps base-class callers on the same instance and sender as
        /// direct callers.
        /// </summary>
        public override ILoginSecurityApiServiceAsyncClient Service => this;

        /// <summary>
        /// The async form has no try/catch, so a failure is not logged here. Only the blocking twin
        /// writes a warning.
        /// </summary>
        public Task<Response<Unit>> CreateFilteredIpAddressAsync(CreateFilteredIpAddressCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginSecurity", "createFilteredIpAddress");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<Unit> CreateFilteredIpAddress(CreateFilteredIpAddressCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginSecurity", "createFilteredIpAddress");
            }
            catch (System.Exception ex)
            {
                // ToString captures the exception type, message and stack trace. The bare throw
                // that follows keeps the original stack trace for the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> DeleteFilteredIpAddressAsync(DeleteFilteredIpAddressCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginSecurity", "deleteFilteredIpAddress");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<Unit> DeleteFilteredIpAddress(DeleteFilteredIpAddressCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginSecurity", "deleteFilteredIpAddress");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns IReadOnlyList rather than IList, so this type offers callers no methods to
        /// modify the list.
        /// </summary>
        public Task<Response<System.Collections.Generic.IReadOnlyList<FilteredIpAddress>>> GetFilteredIpAddressesAsync(GetFilteredIpAddressesRequest request)
        {
            var task = _httpSender.PostAsync<Response<System.Collections.Generic.IReadOnlyList<FilteredIpAddress>>>(request, "security", "loginSecurity", "getFilteredIpAddresses");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<System.Collections.Generic.IReadOnlyList<FilteredIpAddress>> GetFilteredIpAddresses(GetFilteredIpAddressesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.IReadOnlyList<FilteredIpAddress>>>(request, "security", "loginSecurity", "getFilteredIpAddresses");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetches one page of login audit overviews. Which page comes back depends on the request
        /// object, which this client forwards without reading it.
        /// </summary>
        public Task<Response<LoginAuditOverviewsPage>> GetLoginAuditOverviewsPageAsync(GetLoginAuditOverviewsPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<LoginAuditOverviewsPage>>(request, "security", "loginSecurity", "getLoginAuditOverviewsPage");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<LoginAuditOverviewsPage> GetLoginAuditOverviewsPage(
            GetLoginAuditOverviewsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<LoginAuditOverviewsPage>>(request, "security", "loginSecurity", "getLoginAuditOverviewsPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads the current settings as a LoginSecuritySettings inside the Response.
        /// UpdateLoginSecurity at the end of the class posts the matching command.
        /// </summary>
        public Task<Response<LoginSecuritySettings>> GetLoginSecurityAsync(GetLoginSecurityRequest request)
        {
            var task = _httpSender.PostAsync<Response<LoginSecuritySettings>>(request, "security", "loginSecurity", "getLoginSecurity");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<LoginSecuritySettings> GetLoginSecurity(GetLoginSecurityRequest request)
        {
            try
            {
                return _httpSender.Post<Response<LoginSecuritySettings>>(request, "security", "loginSecurity", "getLoginSecurity");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The uniqueness check answers with Response&lt;bool&gt;, so a caller can test an address
        /// before creating or updating one. CreateFilteredIpAddress does not call this check
        /// itself.
        /// </summary>
        public Task<Response<bool>> IsFilteredIpAddressUniqueAsync(IsFilteredIpAddressUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "security", "loginSecurity", "isFilteredIpAddressUnique");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<bool> IsFilteredIpAddressUnique(IsFilteredIpAddressUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "security", "loginSecurity", "isFilteredIpAddressUnique");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Propagation is its own action, separate from create, update and delete. None of those
        /// methods in this class triggers it.
        /// </summary>
        public Task<Response<Unit>> PropagateFilteredIpAddressesAsync(PropagateFilteredIpAddressesCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginSecurity", "propagateFilteredIpAddresses");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<Unit> PropagateFilteredIpAddresses(PropagateFilteredIpAddressesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginSecurity", "propagateFilteredIpAddresses");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateFilteredIpAddressAsync(UpdateFilteredIpAddressCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginSecurity", "updateFilteredIpAddress");

            task.ConfigureAwait(false);

            return task;
        }
        public Response<Unit> UpdateFilteredIpAddress(UpdateFilteredIpAddressCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginSecurity", "updateFilteredIpAddress");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateLoginSecurityAsync(UpdateLoginSecurityCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "loginSecurity", "updateLoginSecurity");

            task.ConfigureAwait(false);

            return task;
        }
        /// <summary>
        /// This is the final blocking method. As with the rest, the exception is logged at Warn
        /// level and then passed on.
        /// </summary>
        public Response<Unit> UpdateLoginSecurity(UpdateLoginSecurityCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "loginSecurity", "updateLoginSecurity");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
    
}
