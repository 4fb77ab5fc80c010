/*
 * Typed HTTP clients for the permission-type, service-permission and tenants operations of the
 * security service, plus the registration of all security clients in the application container.
 * Each client method sends its command or request through the IHttpSender inherited from the
 * WebClient base, names the target with three route strings, and returns the sender's typed
 * Response. Operations come in pairs. The Async form returns the sender's task directly, while the
 * blocking form calls Post, logs any exception as a warning and rethrows it. Each client's Service
 * property returns the client itself.
 */
using Qualara.Core.Contract.Api.Commands;
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Client for permission-type operations, with five pairs that all post to the "security" and
    /// "permissionType" route strings and use the operation name as the third string. The route
    /// strings are written out in each method, so renaming an endpoint means editing both the async
    /// and the blocking form.
    /// </summary>
    class PermissionTypeApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IPermissionTypeApiServiceAsyncClient>, IPermissionTypeApiServiceAsyncClient, IPermissionTypeApiServiceClient
    {
        /// <summary>
        /// Holds no state of its own. The configuration, typed log and sender all go to the
        /// WebClient base, whose inherited _log and _httpSender the methods below use.
        /// </summary>
        public PermissionTypeApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<PermissionTypeApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender) : 
                base(config, log, httpSender)
        {
        }
        
        /// <summary>
        /// Returns this, because the class itself implements the async interface that
        /// WebClient&lt;T&gt; is parameterized with, so no separate service object is created or
        /// held.
        /// </summary>
        public override IPermissionTypeApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }
        
        /// <summary>
        /// The arguments match the blocking form exactly, but the task is returned without being
        /// awaited. A failure reaches whoever awaits the task and is not logged here.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> AddPermissionTypeToEntityTypeAsync(AddPermissionTypeToEntityTypeCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> task = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "security", "permissionType", "addPermissionTypeToEntityType");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Blocking form of the call above. On any exception it writes ex.ToString() to the warning
        /// log; that text includes the exception type, message, inner exceptions and stack trace.
        /// Nothing is swallowed, and no fallback Response is built.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> AddPermissionTypeToEntityType(AddPermissionTypeToEntityTypeCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "security", "permissionType", "addPermissionTypeToEntityType");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                // A bare throw, rather than throw ex, keeps the original stack trace intact for
                // the caller.
                throw;
            }
        }
        
        /// <summary>
        /// Same pairing as the add call, but the response's result is typed as int instead of Unit,
        /// so callers get a value back inside the Response.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<int>> CreatePermissionTypeAsync(CreatePermissionTypeCommand command)
        {
            // The generic argument Response<int> must match the blocking form's, so that both
            // interfaces this class implements return the same shape.
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<int>> task = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<int>>(command, "security", "permissionType", "createPermissionType");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Because the catch always rethrows, a failed create produces an exception, never a
        /// Response with a default int result.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<int> CreatePermissionType(CreatePermissionTypeCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<int>>(command, "security", "permissionType", "createPermissionType");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// This is a read, but it still uses PostAsync and sends the whole request object, as every
        /// call in this file does. No other HTTP verb is used here.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<PermissionType>>> GetPermissionTypesByCategoryAsync(GetPermissionTypesByCategoryRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<PermissionType>>> task = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<PermissionType>>>(request, "security", "permissionType", "getPermissionTypesByCategory");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// On an exception this logs and rethrows rather than returning an empty list, so callers
        /// cannot mistake a failed lookup for an empty category.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<PermissionType>> GetPermissionTypesByCategory(GetPermissionTypesByCategoryRequest request)
        {
            try
            {
                // The full generic type is spelled out, so changing the element type means editing
                // both this call and the async one.
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<PermissionType>>>(request, "security", "permissionType", "getPermissionTypesByCategory");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Uses the same first two route strings as addPermissionTypeToEntityType. Only the command
        /// type and the third string differ.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> RemovePermissionTypeFromEntityTypeAsync(RemovePermissionTypeFromEntityTypeCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> task = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "security", "permissionType", "removePermissionTypeFromEntityType");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Failures are logged here and still propagate, so a caller that also logs them records
        /// the failure twice.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> RemovePermissionTypeFromEntityType(RemovePermissionTypeFromEntityTypeCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "security", "permissionType", "removePermissionTypeFromEntityType");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Update has its own route string, separate from create, and its response carries Unit.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> UpdatePermissionTypeAsync(UpdatePermissionTypeCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> task = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "security", "permissionType", "updatePermissionType");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Same log-and-rethrow wrapper as the other blocking methods, around the
        /// updatePermissionType route.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> UpdatePermissionType(UpdatePermissionTypeCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "security", "permissionType", "updatePermissionType");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Client for the "security" and "servicePermission" route strings, with two read operations in
    /// the same async and blocking pairing as the permission-type client.
    /// </summary>
    class ServicePermissionApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IServicePermissionApiServiceAsyncClient>, IServicePermissionApiServiceAsyncClient, IServicePermissionApiServiceClient
    {
        /// <summary>
        /// Same constructor shape as the other clients; only the ILog type argument changes, naming
        /// this class.
        /// </summary>
        public ServicePermissionApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<ServicePermissionApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender) : 
                base(config, log, httpSender)
        {
        }
        
        /// <summary>
        /// As in the other clients, the instance serves as its own async service.
        /// </summary>
        public override IServicePermissionApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }
        
        /// <summary>
        /// GetAllowedServiceClientsResult comes back wrapped in Response, like every other result
        /// in this file.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<GetAllowedServiceClientsResult>> GetAllowedServiceClientsAsync(GetAllowedServiceClientsRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<GetAllowedServiceClientsResult>> task = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<GetAllowedServiceClientsResult>>(request, "security", "servicePermission", "getAllowedServiceClients");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Logs, then rethrows, so a failed lookup never returns an empty or partial result.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<GetAllowedServiceClientsResult> GetAllowedServiceClients(GetAllowedServiceClientsRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetAllowedServiceClientsResult>>(request, "security", "servicePermission", "getAllowedServiceClients");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Returns a Response that wraps a single PermissionValue for the request. The task is
        /// handed back unawaited, like the other async methods.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<PermissionValue>> GetServiceClientPermissionValueAsync(GetServiceClientPermissionValueRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<PermissionValue>> task = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<PermissionValue>>(request, "security", "servicePermission", "getServiceClientPermissionValue");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Blocking form that uses the same three route strings as the async call above, so both
        /// target the same operation.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<PermissionValue> GetServiceClientPermissionValue(GetServiceClientPermissionValueRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<PermissionValue>>(request, "security", "servicePermission", "getServiceClientPermissionValue");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Client for the "security" and "tenants" route strings, with a single operation pair.
    /// </summary>
    class TenantsApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<ITenantsApiServiceAsyncClient>, ITenantsApiServiceAsyncClient, ITenantsApiServiceClient
    {
        /// <summary>
        /// Same constructor shape again, with the ILog type argument naming this class.
        /// </summary>
        public TenantsApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<TenantsApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender) : 
                base(config, log, httpSender)
        {
        }
        
        public override ITenantsApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }
        
        /// <summary>
        /// Posts the features command and returns the task unawaited. The result type is Unit, so
        /// no value comes back beyond the Response itself.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> UpdateTenantsFeaturesAsync(UpdateTenantsFeaturesCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> task = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "security", "tenants", "updateTenantsFeatures");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Like every other blocking method here, this logs the exception with its full text before
        /// rethrowing it.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> UpdateTenantsFeatures(UpdateTenantsFeaturesCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "security", "tenants", "updateTenantsFeatures");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Registers the security service clients with the application container. Each client is
    /// registered under four service types: IWebClient of its async interface, the async interface
    /// itself, IWebClient of its blocking interface, and the blocking interface. Code can therefore
    /// ask for any of the four. Lifetime is left to the default of Register, so this code does not
    /// decide whether the four resolve to one shared instance.
    /// </summary>
    internal class ModuleInit : Qualara.Core.Contract.App.IModuleRegistrar
    {
        /// <summary>
        /// The 84 calls cover 21 clients in groups of four, and every group uses the same order. A
        /// new client needs all four lines; otherwise it is not registered under the missing
        /// service type.
        /// </summary>
        public void RegisterComponents(Qualara.Core.Contract.App.IQualaraAppContainerRegistry registry)
        {
            // First group. The rest of the method repeats this four-line pattern, changing only
            // the interface names and the client class.
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IAccessibleOuApiServiceAsyncClient>, AccessibleOuApiServiceClient>();
            registry.Register<IAccessibleOuApiServiceAsyncClient, AccessibleOuApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IAccessibleOuApiServiceClient>, AccessibleOuApiServiceClient>();
            registry.Register<IAccessibleOuApiServiceClient, AccessibleOuApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IAuthenticationApiServiceAsyncClient>, AuthenticationApiServiceClient>();
            registry.Register<IAuthenticationApiServiceAsyncClient, AuthenticationApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IAuthenticationApiServiceClient>, AuthenticationApiServiceClient>();
            registry.Register<IAuthenticationApiServiceClient, AuthenticationApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ITwoFactorAuthenticationApiServiceAsyncClient>, TwoFactorAuthenticationApiServiceClient>();
            registry.Register<ITwoFactorAuthenticationApiServiceAsyncClient, TwoFactorAuthenticationApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ITwoFactorAuthenticationApiServiceClient>, TwoFactorAuthenticationApiServiceClient>();
            registry.Register<ITwoFactorAuthenticationApiServiceClient, TwoFactorAuthenticationApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ISecurityEmailApiServiceAsyncClient>, SecurityEmailApiServiceClient>();
            registry.Register<ISecurityEmailApiServiceAsyncClient, SecurityEmailApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ISecurityEmailApiServiceClient>, SecurityEmailApiServiceClient>();
            registry.Register<ISecurityEmailApiServiceClient, SecurityEmailApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IEntityApiServiceAsyncClient>, EntityApiServiceClient>();
            registry.Register<IEntityApiServiceAsyncClient, EntityApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IEntityApiServiceClient>, EntityApiServiceClient>();
            registry.Register<IEntityApiServiceClient, EntityApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ISecurityMetadataApiServiceAsyncClient>, SecurityMetadataApiServiceClient>();
            registry.Register<ISecurityMetadataApiServiceAsyncClient, SecurityMetadataApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ISecurityMetadataApiServiceClient>, SecurityMetadataApiServiceClient>();
            registry.Register<ISecurityMetadataApiServiceClient, SecurityMetadataApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IGroupApiServiceAsyncClient>, GroupApiServiceClient>();
            registry.Register<IGroupApiServiceAsyncClient, GroupApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IGroupApiServiceClient>, GroupApiServiceClient>();
            registry.Register<IGroupApiServiceClient, GroupApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ISecurityBatchApiServiceAsyncClient>, SecurityBatchApiServiceClient>();
            registry.Register<ISecurityBatchApiServiceAsyncClient, SecurityBatchApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ISecurityBatchApiServiceClient>, SecurityBatchApiServiceClient>();
            registry.Register<ISecurityBatchApiServiceClient, SecurityBatchApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IMembershipApiServiceAsyncClient>, MembershipApiServiceClient>();
            registry.Register<IMembershipApiServiceAsyncClient, MembershipApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IMembershipApiServiceClient>, MembershipApiServiceClient>();
            registry.Register<IMembershipApiServiceClient, MembershipApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IOrganizationalUnitApiServiceAsyncClient>, OrganizationalUnitApiServiceClient>();
            registry.Register<IOrganizationalUnitApiServiceAsyncClient, OrganizationalUnitApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IOrganizationalUnitApiServiceClient>, OrganizationalUnitApiServiceClient>();
            registry.Register<IOrganizationalUnitApiServiceClient, OrganizationalUnitApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IPermissionApiServiceAsyncClient>, PermissionApiServiceClient>();
            registry.Register<IPermissionApiServiceAsyncClient, PermissionApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IPermissionApiServiceClient>, PermissionApiServiceClient>();
            registry.Register<IPermissionApiServiceClient, PermissionApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ITokenInfoApiServiceAsyncClient>, TokenInfoApiServiceClient>();
            registry.Register<ITokenInfoApiServiceAsyncClient, TokenInfoApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ITokenInfoApiServiceClient>, TokenInfoApiServiceClient>();
            registry.Register<ITokenInfoApiServiceClient, TokenInfoApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IResetPasswordApiServiceAsyncClient>, ResetPasswordApiServiceClient>();
            registry.Register<IResetPasswordApiServiceAsyncClient, ResetPasswordApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IResetPasswordApiServiceClient>, ResetPasswordApiServiceClient>();
            registry.Register<IResetPasswordApiServiceClient, ResetPasswordApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ITrusteeApiServiceAsyncClient>, TrusteeApiServiceClient>();
            registry.Register<ITrusteeApiServiceAsyncClient, TrusteeApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ITrusteeApiServiceClient>, TrusteeApiServiceClient>();
            registry.Register<ITrusteeApiServiceClient, TrusteeApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IUserApiServiceAsyncClient>, UserApiServiceClient>();
            registry.Register<IUserApiServiceAsyncClient, UserApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IUserApiServiceClient>, UserApiServiceClient>();
            registry.Register<IUserApiServiceClient, UserApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IEntityTypeApiServiceAsyncClient>, EntityTypeApiServiceClient>();
            registry.Register<IEntityTypeApiServiceAsyncClient, EntityTypeApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IEntityTypeApiServiceClient>, EntityTypeApiServiceClient>();
            registry.Register<IEntityTypeApiServiceClient, EntityTypeApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ILoginOptionsApiServiceAsyncClient>, LoginOptionsApiServiceClient>();
            registry.Register<ILoginOptionsApiServiceAsyncClient, LoginOptionsApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ILoginOptionsApiServiceClient>, LoginOptionsApiServiceClient>();
            registry.Register<ILoginOptionsApiServiceClient, LoginOptionsApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ILoginSecurityApiServiceAsyncClient>, LoginSecurityApiServiceClient>();
            registry.Register<ILoginSecurityApiServiceAsyncClient, LoginSecurityApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ILoginSecurityApiServiceClient>, LoginSecurityApiServiceClient>();
            registry.Register<ILoginSecurityApiServiceClient, LoginSecurityApiServiceClient>();
            // The three clients defined in this file come last and are registered the same four
            // ways. Their async and blocking interfaces therefore both map to the one class that
            // implements them.
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IPermissionTypeApiServiceAsyncClient>, PermissionTypeApiServiceClient>();
            registry.Register<IPermissionTypeApiServiceAsyncClient, PermissionTypeApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IPermissionTypeApiServiceClient>, PermissionTypeApiServiceClient>();
            registry.Register<IPermissionTypeApiServiceClient, PermissionTypeApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IServicePermissionApiServiceAsyncClient>, ServicePermissionApiServiceClient>();
            registry.Register<IServicePermissionApiServiceAsyncClient, ServicePermissionApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<IServicePermissionApiServiceClient>, ServicePermissionApiServiceClient>();
            registry.Register<IServicePermissionApiServiceClient, ServicePermissionApiServiceClient>();
            // Final group, for the tenants client, whose single operation pair is the smallest
            // client registered here.
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ITenantsApiServiceAsyncClient>, TenantsApiServiceClient>();
            registry.Register<ITenantsApiServiceAsyncClient, TenantsApiServiceClient>();
            registry.Register<Qualara.Core.Contract.WebClient.IWebClient<ITenantsApiServiceClient>, TenantsApiServiceClient>();
            registry.Register<ITenantsApiServiceClient, TenantsApiServiceClient>();
        }
    }
}
