/*
 * Registers the security module's remote service clients with the application container. For each
 * of the 21 client classes it adds four mappings: the WebClient wrapper over the async contract,
 * the async contract itself, the WebClient wrapper over the sync contract, and the sync contract.
 * All four point to the same implementation class. Code that asks the container for any of these
 * four types therefore receives that client class. As the PermissionType, ServicePermission and
 * Tenants clients show, such a class serves both blocking and task-returning calls over the same
 * routes.
 */
namespace Qualara.Security.Web.ServiceClients
{
    using Qualara.Core.Contract.App;
    using Qualara.Core.Contract.WebClient;

    /// <summary>
    /// Module entry point whose only job is filling the container. It holds no state, so calling
    /// RegisterComponents again issues the same 84 registrations once more.
    /// </summary>
    internal class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Issues 84 Register calls, four per client, in a fixed order: async wrapper, async
        /// contract, sync wrapper, sync contract. A new client needs all four lines, because any
        /// contract left out here gets no mapping from this module, and callers asking for it
        /// through this registry find nothing from here.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // The AccessibleOu group shows the pattern every later group follows. The generic
            // argument of IWebClient is the interface named on the next line, and both the async
            // and the sync forms map to the one concrete class.
            registry.Register<IWebClient<IAccessibleOuApiServiceAsyncClient>, AccessibleOuApiServiceClient>();
            registry.Register<IAccessibleOuApiServiceAsyncClient, AccessibleOuApiServiceClient>();
            // The sync-contract wrapper is bound to the same class as the async one, so a consumer
            // that needs blocking calls and one that needs tasks get the same implementation type.
            registry.Register<IWebClient<IAccessibleOuApiServiceClient>, AccessibleOuApiServiceClient>();
            registry.Register<IAccessibleOuApiServiceClient, AccessibleOuApiServiceClient>();
            // Within each group, the wrapper lines and the plain contract lines must name the same
            // class; pointing one at a different type would give callers of the same service
            // different implementations.
            registry.Register<IWebClient<IAuthenticationApiServiceAsyncClient>, AuthenticationApiServiceClient>();
            registry.Register<IAuthenticationApiServiceAsyncClient, AuthenticationApiServiceClient>();
            registry.Register<IWebClient<IAuthenticationApiServiceClient>, AuthenticationApiServiceClient>();
            registry.Register<IAuthenticationApiServiceClient, AuthenticationApiServiceClient>();
            registry.Register<IWebClient<ITwoFactorAuthenticationApiServiceAsyncClient>, TwoFactorAuthenticationApiServiceClient>();
            registry.Register<ITwoFactorAuthenticationApiServiceAsyncClient, TwoFactorAuthenticationApiServiceClient>();
            registry.Register<IWebClient<ITwoFactorAuthenticationApiServiceClient>, TwoFactorAuthenticationApiServiceClient>();
            registry.Register<ITwoFactorAuthenticationApiServiceClient, TwoFactorAuthenticationApiServiceClient>();
            registry.Register<IWebClient<ISecurityEmailApiServiceAsyncClient>, SecurityEmailApiServiceClient>();
            registry.Register<ISecurityEmailApiServiceAsyncClient, SecurityEmailApiServiceClient>();
            registry.Register<IWebClient<ISecurityEmailApiServiceClient>, SecurityEmailApiServiceClient>();
            registry.Register<ISecurityEmailApiServiceClient, SecurityEmailApiServiceClient>();
            registry.Register<IWebClient<IEntityApiServiceAsyncClient>, EntityApiServiceClient>();
            registry.Register<IEntityApiServiceAsyncClient, EntityApiServiceClient>();
            registry.Register<IWebClient<IEntityApiServiceClient>, EntityApiServiceClient>();
            registry.Register<IEntityApiServiceClient, EntityApiServiceClient>();
            registry.Register<IWebClient<ISecurityMetadataApiServiceAsyncClient>, SecurityMetadataApiServiceClient>();
            registry.Register<ISecurityMetadataApiServiceAsyncClient, SecurityMetadataApiServiceClient>();
            registry.Register<IWebClient<ISecurityMetadataApiServiceClient>, SecurityMetadataApiServiceClient>();
            registry.Register<ISecurityMetadataApiServiceClient, SecurityMetadataApiServiceClient>();
            registry.Register<IWebClient<IGroupApiServiceAsyncClient>, GroupApiServiceClient>();
            registry.Register<IGroupApiServiceAsyncClient, GroupApiServiceClient>();
            registry.Register<IWebClient<IGroupApiServiceClient>, GroupApiServiceClient>();
            registry.Register<IGroupApiServiceClient, GroupApiServiceClient>();
            registry.Register<IWebClient<ISecurityBatchApiServiceAsyncClient>, SecurityBatchApiServiceClient>();
            registry.Register<ISecurityBatchApiServiceAsyncClient, SecurityBatchApiServiceClient>();
            registry.Register<IWebClient<ISecurityBatchApiServiceClient>, SecurityBatchApiServiceClient>();
            registry.Register<ISecurityBatchApiServiceClient, SecurityBatchApiServiceClient>();
            registry.Register<IWebClient<IMembershipApiServiceAsyncClient>, MembershipApiServiceClient>();
            registry.Register<IMembershipApiServiceAsyncClient, MembershipApiServiceClient>();
            registry.Register<IWebClient<IMembershipApiServiceClient>, MembershipApiServiceClient>();
            registry.Register<IMembershipApiServiceClient, MembershipApiServiceClient>();
            registry.Register<IWebClient<IOrganizationalUnitApiServiceAsyncClient>, OrganizationalUnitApiServiceClient>();
            registry.Register<IOrganizationalUnitApiServiceAsyncClient, OrganizationalUnitApiServiceClient>();
            registry.Register<IWebClient<IOrganizationalUnitApiServiceClient>, OrganizationalUnitApiServiceClient>();
            registry.Register<IOrganizationalUnitApiServiceClient, OrganizationalUnitApiServiceClient>();
            registry.Register<IWebClient<IPermissionApiServiceAsyncClient>, PermissionApiServiceClient>();
            registry.Register<IPermissionApiServiceAsyncClient, PermissionApiServiceClient>();
            registry.Register<IWebClient<IPermissionApiServiceClient>, PermissionApiServiceClient>();
            registry.Register<IPermissionApiServiceClient, PermissionApiServiceClient>();
            registry.Register<IWebClient<ITokenInfoApiServiceAsyncClient>, TokenInfoApiServiceClient>();
            registry.Register<ITokenInfoApiServiceAsyncClient, TokenInfoApiServiceClient>();
            registry.Register<IWebClient<ITokenInfoApiServiceClient>, TokenInfoApiServiceClient>();
            registry.Register<ITokenInfoApiServiceClient, TokenInfoApiServiceClient>();
            registry.Register<IWebClient<IResetPasswordApiServiceAsyncClient>, ResetPasswordApiServiceClient>();
            registry.Register<IResetPasswordApiServiceAsyncClient, ResetPasswordApiServiceClient>();
            registry.Register<IWebClient<IResetPasswordApiServiceClient>, ResetPasswordApiServiceClient>();
            registry.Register<IResetPasswordApiServiceClient, ResetPasswordApiServiceClient>();
            registry.Register<IWebClient<ITrusteeApiServiceAsyncClient>, TrusteeApiServiceClient>();
            registry.Register<ITrusteeApiServiceAsyncClient, TrusteeApiServiceClient>();
            registry.Register<IWebClient<ITrusteeApiServiceClient>, TrusteeApiServiceClient>();
            registry.Register<ITrusteeApiServiceClient, TrusteeApiServiceClient>();
            registry.Register<IWebClient<IUserApiServiceAsyncClient>, UserApiServiceClient>();
            registry.Register<IUserApiServiceAsyncClient, UserApiServiceClient>();
            registry.Register<IWebClient<IUserApiServiceClient>, UserApiServiceClient>();
            registry.Register<IUserApiServiceClient, UserApiServiceClient>();
            registry.Register<IWebClient<IEntityTypeApiServiceAsyncClient>, EntityTypeApiServiceClient>();
            registry.Register<IEntityTypeApiServiceAsyncClient, EntityTypeApiServiceClient>();
            registry.Register<IWebClient<IEntityTypeApiServiceClient>, EntityTypeApiServiceClient>();
            registry.Register<IEntityTypeApiServiceClient, EntityTypeApiServiceClient>();
            registry.Register<IWebClient<ILoginOptionsApiServiceAsyncClient>, LoginOptionsApiServiceClient>();
            registry.Register<ILoginOptionsApiServiceAsyncClient, LoginOptionsApiServiceClient>();
            registry.Register<IWebClient<ILoginOptionsApiServiceClient>, LoginOptionsApiServiceClient>();
            registry.Register<ILoginOptionsApiServiceClient, LoginOptionsApiServiceClient>();
            registry.Register<IWebClient<ILoginSecurityApiServiceAsyncClient>, LoginSecurityApiServiceClient>();
            registry.Register<ILoginSecurityApiServiceAsyncClient, LoginSecurityApiServiceClient>();
            registry.Register<IWebClient<ILoginSecurityApiServiceClient>, LoginSecurityApiServiceClient>();
            registry.Register<ILoginSecurityApiServiceClient, LoginSecurityApiServiceClient>();
            // PermissionTypeApiServiceClient derives from
            // WebClient<IPermissionTypeApiServiceAsyncClient> and implements both contracts. Each
            // of these four types therefore resolves to a class whose Service property returns the
            // instance itself.
            registry.Register<IWebClient<IPermissionTypeApiServiceAsyncClient>, PermissionTypeApiServiceClient>();
            registry.Register<IPermissionTypeApiServiceAsyncClient, PermissionTypeApiServiceClient>();
            registry.Register<IWebClient<IPermissionTypeApiServiceClient>, PermissionTypeApiServiceClient>();
            registry.Register<IPermissionTypeApiServiceClient, PermissionTypeApiServiceClient>();
            // ServicePermissionApiServiceClient posts to the servicePermission routes for allowed
            // service clients and permission values, and both of its contracts are bound here.
            registry.Register<IWebClient<IServicePermissionApiServiceAsyncClient>, ServicePermissionApiServiceClient>();
            registry.Register<IServicePermissionApiServiceAsyncClient, ServicePermissionApiServiceClient>();
            registry.Register<IWebClient<IServicePermissionApiServiceClient>, ServicePermissionApiServiceClient>();
            registry.Register<IServicePermissionApiServiceClient, ServicePermissionApiServiceClient>();
            // The Tenants client closes the list; it exposes a single feature-update command in
            // both sync and async form.
            registry.Register<IWebClient<ITenantsApiServiceAsyncClient>, TenantsApiServiceClient>();
            registry.Register<ITenantsApiServiceAsyncClient, TenantsApiServiceClient>();
            registry.Register<IWebClient<ITenantsApiServiceClient>, TenantsApiServiceClient>();
            // This is the last line of the last group; a client added after it needs the same
            // four-line block to be reachable through either contract.
            registry.Register<ITenantsApiServiceClient, TenantsApiServiceClient>();
        }
    }
}
