// This is generated code. It will be overwritten. Do not change it manualy!

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

// ReSharper disable once CheckNamespace
namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Task-returning twin of IPermissionTypeApiServiceClient. Because it inherits that interface,
    /// an implementer must provide both the blocking and the async member of each operation, and a
    /// caller holding this type can use either. Each Task here wraps exactly the Response type its
    /// blocking twin returns, so moving a call to async changes how it is awaited but not how its
    /// result is handled.
    /// </summary>
    public interface IPermissionTypeApiServiceAsyncClient
    : IPermissionTypeApiServiceClient 
    {
        /// <summary>
        /// Of the five permission type operations, only CreatePermissionType carries an int
        /// payload; adding, removing and updating return Response&lt;Unit&gt;.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> AddPermissionTypeToEntityTypeAsync(AddPermissionTypeToEntityTypeCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<int>> CreatePermissionTypeAsync(CreatePermissionTypeCommand command);
        /// <summary>
        /// Returns a concrete List of the same PermissionType element that
        /// ISecurityMetadataApiServiceClient.GetPermissionTypes returns, so one piece of code can
        /// consume both results.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<System.Collections.Generic.List<PermissionType>>> GetPermissionTypesByCategoryAsync(GetPermissionTypesByCategoryRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> RemovePermissionTypeFromEntityTypeAsync(RemovePermissionTypeFromEntityTypeCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> UpdatePermissionTypeAsync(UpdatePermissionTypeCommand command);
    }

    /// <summary>
    /// Every member of this interface and of every interface below carries MustUseReturnValue. Each
    /// sync interface is declared right after its async twin, and types and members are sorted
    /// alphabetically, ignoring case. Keeping that order makes a missing counterpart easy to spot
    /// when an operation is added.
    /// </summary>
    public interface IPermissionTypeApiServiceClient 
    {
        [MustUseReturnValue]
        Response<Unit> AddPermissionTypeToEntityType(AddPermissionTypeToEntityTypeCommand command);
        [MustUseReturnValue]
        Response<int> CreatePermissionType(CreatePermissionTypeCommand command);
        [MustUseReturnValue]
        Response<System.Collections.Generic.List<PermissionType>> GetPermissionTypesByCategory(GetPermissionTypesByCategoryRequest request);
        [MustUseReturnValue]
        Response<Unit> RemovePermissionTypeFromEntityType(RemovePermissionTypeFromEntityTypeCommand command);
        [MustUseReturnValue]
        Response<Unit> UpdatePermissionType(UpdatePermissionTypeCommand command);
    }

    /// <summary>
    /// Async reset-password client; through inheritance an implementation exposes six blocking and
    /// six Task-returning operations, one pair per name.
    /// </summary>
    public interface IResetPasswordApiServiceAsyncClient 
    : IResetPasswordApiServiceClient 
    {
        /// <summary>
        /// The two Notify operations, ResetPassword and StartResetPasswordOperation return
        /// Response&lt;Unit&gt;; only RequestResetPassword and ResetPasswordWithLoginOptions yield
        /// typed results.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> NotifyResetPasswordEmailSendingFailedAsync(NotifyResetPasswordEmailSendingFailedCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> NotifyResetPasswordSendEmailRequisitionCreatedAsync(NotifyResetPasswordSendEmailRequisitionCreatedCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<RequestResetPasswordResult>> RequestResetPasswordAsync(RequestResetPasswordCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> ResetPasswordAsync(ResetPasswordCommand command);
        /// <summary>
        /// Takes its own command type and returns its own result type, both distinct from the plain
        /// ResetPassword pair, so the two calls are not interchangeable.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<ResetPasswordWithLoginOptionsResult>> ResetPasswordWithLoginOptionsAsync(ResetPasswordWithLoginOptionsCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> StartResetPasswordOperationAsync(StartResetPasswordOperationCommand command);
    }

    /// <summary>
    /// Blocking reset-password surface; its six members match the async interface name for name,
    /// minus the Async suffix.
    /// </summary>
    public interface IResetPasswordApiServiceClient 
    {
        [MustUseReturnValue]
        Response<Unit> NotifyResetPasswordEmailSendingFailed(NotifyResetPasswordEmailSendingFailedCommand command);
        [MustUseReturnValue]
        Response<Unit> NotifyResetPasswordSendEmailRequisitionCreated(NotifyResetPasswordSendEmailRequisitionCreatedCommand command);
        [MustUseReturnValue]
        Response<RequestResetPasswordResult> RequestResetPassword(RequestResetPasswordCommand command);
        [MustUseReturnValue]
        Response<Unit> ResetPassword(ResetPasswordCommand command);
        [MustUseReturnValue]
        Response<ResetPasswordWithLoginOptionsResult> ResetPasswordWithLoginOptions(ResetPasswordWithLoginOptionsCommand command);
        [MustUseReturnValue]
        Response<Unit> StartResetPasswordOperation(StartResetPasswordOperationCommand command);
    }

    /// <summary>
    /// Batch client whose single operation takes one BatchCommand and returns the SequenceResult
    /// items as an IList inside one Response.
    /// </summary>
    public interface ISecurityBatchApiServiceAsyncClient 
    : ISecurityBatchApiServiceClient 
    {
        /// <summary>
        /// The parameter type is only partly qualified, so C# resolves Core by searching outward
        /// from Qualara.Security.Web.ServiceClients. A namespace named Core nested anywhere between
        /// here and Qualara would capture it, while the fully qualified return type is unaffected.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>> ExecuteBatchAsync(Core.Contract.Api.Batching.BatchCommand command);
    }

    public interface ISecurityBatchApiServiceClient 
    {
        /// <summary>
        /// Blocking form of the batch call, with the same parameter and result types as
        /// ExecuteBatchAsync, so the same name lookup of Core applies to its parameter.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>> ExecuteBatch(Core.Contract.Api.Batching.BatchCommand command);
    }

    /// <summary>
    /// Async email client with a single notification operation that returns Response&lt;Unit&gt;.
    /// </summary>
    public interface ISecurityEmailApiServiceAsyncClient 
    : ISecurityEmailApiServiceClient 
    {
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> NotifySendEmailRequisitionProcessedAsync(NotifySendEmailRequisitionProcessedCommand command);
    }

    /// <summary>
    /// Blocking counterpart; implementing ISecurityEmailApiServiceAsyncClient also requires this
    /// member.
    /// </summary>
    public interface ISecurityEmailApiServiceClient 
    {
        [MustUseReturnValue]
        Response<Unit> NotifySendEmailRequisitionProcessed(NotifySendEmailRequisitionProcessedCommand command);
    }

    /// <summary>
    /// Async metadata client; both operations return concrete Lists built from their own request
    /// objects, entity types and permission types respectively.
    /// </summary>
    public interface ISecurityMetadataApiServiceAsyncClient 
    : ISecurityMetadataApiServiceClient 
    {
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<System.Collections.Generic.List<EntityType>>> GetEntityTypesAsync(GetEntityTypesRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<System.Collections.Generic.List<PermissionType>>> GetPermissionTypesAsync(GetPermissionTypesRequest request);
    }

    /// <summary>
    /// Blocking metadata surface; GetPermissionTypes shares its element type with the permission
    /// type client but takes a different request than GetPermissionTypesByCategory.
    /// </summary>
    public interface ISecurityMetadataApiServiceClient 
    {
        [MustUseReturnValue]
        Response<System.Collections.Generic.List<EntityType>> GetEntityTypes(GetEntityTypesRequest request);
        [MustUseReturnValue]
        Response<System.Collections.Generic.List<PermissionType>> GetPermissionTypes(GetPermissionTypesRequest request);
    }

    /// <summary>
    /// Async service-permission client that pairs a result object for allowed service clients with
    /// a single PermissionValue lookup.
    /// </summary>
    public interface IServicePermissionApiServiceAsyncClient 
    : IServicePermissionApiServiceClient 
    {
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<GetAllowedServiceClientsResult>> GetAllowedServiceClientsAsync(GetAllowedServiceClientsRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<PermissionValue>> GetServiceClientPermissionValueAsync(GetServiceClientPermissionValueRequest request);
    }

    /// <summary>
    /// Blocking service-permission surface; each method takes its own request type, so the two
    /// lookups cannot be fed the same request object.
    /// </summary>
    public interface IServicePermissionApiServiceClient 
    {
        [MustUseReturnValue]
        Response<GetAllowedServiceClientsResult> GetAllowedServiceClients(GetAllowedServiceClientsRequest request);
        [MustUseReturnValue]
        Response<PermissionValue> GetServiceClientPermissionValue(GetServiceClientPermissionValueRequest request);
    }

    /// <summary>
    /// Async tenants client with one operation that takes an UpdateTenantsFeaturesCommand and
    /// returns Response&lt;Unit&gt;.
    /// </summary>
    public interface ITenantsApiServiceAsyncClient 
    : ITenantsApiServiceClient 
    {
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> UpdateTenantsFeaturesAsync(UpdateTenantsFeaturesCommand command);
    }

    /// <summary>
    /// Blocking counterpart, which an async implementation must also supply through inheritance.
    /// </summary>
    public interface ITenantsApiServiceClient 
    {
        [MustUseReturnValue]
        Response<Unit> UpdateTenantsFeatures(UpdateTenantsFeaturesCommand command);
    }

    /// <summary>
    /// Async token info client; GetUsersActiveTokensCountsAsync wraps a ResponseList rather than a
    /// Response, unlike its two siblings.
    /// </summary>
    public interface ITokenInfoApiServiceAsyncClient 
    : ITokenInfoApiServiceClient 
    {
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<RefreshTokensPageResult>> GetRefreshTokensPageAsync(GetRefreshTokensPageRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<TokenSettings>> GetTokenSettingsForUserAsync(GetTokenSettingsForUserRequest request);
        /// <summary>
        /// Each KeyedResult pairs an int key with an int value, and the outer type is ResponseList,
        /// so callers read it through ResponseList rather than Response.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<ResponseList<KeyedResult<int, int>>> GetUsersActiveTokensCountsAsync(GetUsersActiveTokensCountsRequest request);
    }

    /// <summary>
    /// Blocking token info surface with the same three operations and the same mix of Response and
    /// ResponseList returns.
    /// </summary>
    public interface ITokenInfoApiServiceClient 
    {
        [MustUseReturnValue]
        Response<RefreshTokensPageResult> GetRefreshTokensPage(GetRefreshTokensPageRequest request);
        [MustUseReturnValue]
        Response<TokenSettings> GetTokenSettingsForUser(GetTokenSettingsForUserRequest request);
        [MustUseReturnValue]
        ResponseList<KeyedResult<int, int>> GetUsersActiveTokensCounts(GetUsersActiveTokensCountsRequest request);
    }

    /// <summary>
    /// Async trustee client offering single, list, keyed, uniqueness and lookup reads; every
    /// operation takes a request, and none takes a command.
    /// </summary>
    public interface ITrusteeApiServiceAsyncClient 
    : ITrusteeApiServiceClient 
    {
        /// <summary>
        /// A single read comes back as a Response wrapping GetResult&lt;Trustee&gt;, a second
        /// wrapper around the entity, whereas the list reads return the trustees directly inside
        /// Response.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<GetResult<Trustee>>> GetTrusteeAsync(GetTrusteeRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<Trustee>>> GetTrusteesAsync(GetTrusteesRequest request);
        /// <summary>
        /// Keyed by int with UserOrGroup values, in a ResponseList like the user client's GetUsers.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<ResponseList<KeyedResult<int, UserOrGroup>>> GetUsersOrGroupsAsync(GetUsersOrGroupsRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<bool>> IsTrusteeNameUniqueAsync(IsTrusteeNameUniqueRequest request);
        /// <summary>
        /// Returns a concrete List&lt;Trustee&gt;, while GetTrusteesAsync returns
        /// IList&lt;Trustee&gt;; code typed to IList accepts both results, but code typed to List
        /// accepts only this one.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<System.Collections.Generic.List<Trustee>>> LookupTrusteesAsync(LookupTrusteesRequest request);
    }

    /// <summary>
    /// Blocking trustee surface with the same five operations and return types as the async
    /// interface, minus the Task.
    /// </summary>
    public interface ITrusteeApiServiceClient 
    {
        [MustUseReturnValue]
        Response<GetResult<Trustee>> GetTrustee(GetTrusteeRequest request);
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<Trustee>> GetTrustees(GetTrusteesRequest request);
        [MustUseReturnValue]
        ResponseList<KeyedResult<int, UserOrGroup>> GetUsersOrGroups(GetUsersOrGroupsRequest request);
        [MustUseReturnValue]
        Response<bool> IsTrusteeNameUnique(IsTrusteeNameUniqueRequest request);
        [MustUseReturnValue]
        Response<System.Collections.Generic.List<Trustee>> LookupTrustees(LookupTrusteesRequest request);
    }

    /// <summary>
    /// Async two-factor client whose only operation returns a string inside Response.
    /// </summary>
    public interface ITwoFactorAuthenticationApiServiceAsyncClient 
    : ITwoFactorAuthenticationApiServiceClient 
    {
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<string>> GenerateTwoFaSecretKeyAsync(GenerateTwoFaSecretKeyRequest request);
    }

    /// <summary>
    /// Blocking counterpart with the same GenerateTwoFaSecretKeyRequest parameter and
    /// Response&lt;string&gt; result.
    /// </summary>
    public interface ITwoFactorAuthenticationApiServiceClient 
    {
        [MustUseReturnValue]
        Response<string> GenerateTwoFaSecretKey(GenerateTwoFaSecretKeyRequest request);
    }

    /// <summary>
    /// The largest client here has 26 user operations, each declared as a Task-returning member
    /// and, through inheritance, in blocking form, so an implementer supplies 52 members.
    /// </summary>
    public interface IUserApiServiceAsyncClient 
    : IUserApiServiceClient 
    {
        /// <summary>
        /// ChangePasswordAsync and SetPasswordAsync return the same ChangePasswordResultCode, so
        /// one result handler can serve both password paths.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<ChangePasswordResultCode>> ChangePasswordAsync(ChangePasswordCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<CheckSecurityCodeResult>> CheckSecurityCodeForUserOnBehalfAsync(CheckSecurityCodeForUserOnBehalfRequest request);
        /// <summary>
        /// CreateUserAsync and UpdateUserAsync both return a TrusteeReference, while
        /// UpdateUsersAsync returns only Response&lt;Unit&gt;.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<TrusteeReference>> CreateUserAsync(CreateUserCommand command);
        /// <summary>
        /// DeleteResult is fully qualified to Qualara.Core.Contract.Api.Response, so this reference
        /// does not depend on which other DeleteResult types are in scope.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Qualara.Core.Contract.Api.Response.DeleteResult>> DeleteUserAsync(DeleteUserCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> DisableAllUsersAsync(DisableAllUsersCommand command);
        /// <summary>
        /// Both two-factor disable operations share DisableTwoFaResultCode, while enabling uses its
        /// own EnableTwoFaResultCode.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<DisableTwoFaResultCode>> DisableTwoFaForCurrentUserAsync(DisableTwoFaForCurrentUserCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<DisableTwoFaResultCode>> DisableTwoFaForOtherUserAsync(DisableTwoFaForOtherUserCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> DisableUserAsync(DisableUserCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<EnableTwoFaResultCode>> EnableTwoFaAsync(EnableTwoFaCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> EnableUserAsync(EnableUserCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<User>>> GetAllUsersAsync(GetAllUsersRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<GetCurrentUserResult>> GetCurrentUserAsync(GetCurrentUserRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<GetResult<User>>> GetUserAsync(GetUserRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<GetResult<UserOnBehalfReference>>> GetUserOnBehalfReferenceForUserAsync(GetUserOnBehalfReferenceForUserRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<UserOnBehalfReferenceInfo>>> GetUserOnBehalfReferenceInfosAsync(GetUserOnBehalfReferenceInfosRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<UserPagedResult>> GetUserPageAsync(GetUserPageRequest request);
        /// <summary>
        /// GetUsersAsync keys results by int and GetUsersByNamesAsync by string; both return
        /// ResponseList rather than Response, unlike GetAllUsersAsync and GetUserPageAsync.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<ResponseList<KeyedResult<int, User>>> GetUsersAsync(GetUsersRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<ResponseList<KeyedResult<string, User>>> GetUsersByNamesAsync(GetUsersByNamesRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<GetResult<UserUsageModel>>> GetUserUsageAsync(GetUserUsageRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<bool>> IsEMailUniqueAsync(IsEMailUniqueRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<bool>> IsUserNameUniqueAsync(IsUserNameUniqueRequest request);
        /// <summary>
        /// Returns Core contract EntityDescriptor items, not User objects, unlike the other user
        /// reads.
        /// </summary>
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.EntityDescriptor>>> LookupUsersAsync(LookupUsersRequest request);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> ResetFailedPasswordAttemptsAsync(ResetFailedPasswordAttemptsCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<ChangePasswordResultCode>> SetPasswordAsync(SetPasswordCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<TrusteeReference>> UpdateUserAsync(UpdateUserCommand command);
        [MustUseReturnValue]
        System.Threading.Tasks.Task<Response<Unit>> UpdateUsersAsync(UpdateUsersCommand command);
    }

    /// <summary>
    /// Blocking user surface with all 26 operations in the same order and with the same result
    /// types as the async interface.
    /// </summary>
    public interface IUserApiServiceClient 
    {
        [MustUseReturnValue]
        Response<ChangePasswordResultCode> ChangePassword(ChangePasswordCommand command);
        /// <summary>
        /// Only this operation returns CheckSecurityCodeResult; GetUserOnBehalfReferenceForUser
        /// returns GetResult&lt;UserOnBehalfReference&gt; and GetUserOnBehalfReferenceInfos an
        /// IList of UserOnBehalfReferenceInfo.
        /// </summary>
        [MustUseReturnValue]
        Response<CheckSecurityCodeResult> CheckSecurityCodeForUserOnBehalf(CheckSecurityCodeForUserOnBehalfRequest request);
        [MustUseReturnValue]
        Response<TrusteeReference> CreateUser(CreateUserCommand command);
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.DeleteResult> DeleteUser(DeleteUserCommand command);
        [MustUseReturnValue]
        Response<Unit> DisableAllUsers(DisableAllUsersCommand command);
        [MustUseReturnValue]
        Response<DisableTwoFaResultCode> DisableTwoFaForCurrentUser(DisableTwoFaForCurrentUserCommand command);
        [MustUseReturnValue]
        Response<DisableTwoFaResultCode> DisableTwoFaForOtherUser(DisableTwoFaForOtherUserCommand command);
        [MustUseReturnValue]
        Response<Unit> DisableUser(DisableUserCommand command);
        [MustUseReturnValue]
        Response<EnableTwoFaResultCode> EnableTwoFa(EnableTwoFaCommand command);
        [MustUseReturnValue]
        Response<Unit> EnableUser(EnableUserCommand command);
        /// <summary>
        /// GetAllUsers returns an IList&lt;User&gt; inside Response, GetUser a
        /// GetResult&lt;User&gt; and GetUserPage a UserPagedResult, so each read needs its own
        /// unwrapping.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<User>> GetAllUsers(GetAllUsersRequest request);
        [MustUseReturnValue]
        Response<GetCurrentUserResult> GetCurrentUser(GetCurrentUserRequest request);
        [MustUseReturnValue]
        Response<GetResult<User>> GetUser(GetUserRequest request);
        [MustUseReturnValue]
        Response<GetResult<UserOnBehalfReference>> GetUserOnBehalfReferenceForUser(GetUserOnBehalfReferenceForUserRequest request);
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<UserOnBehalfReferenceInfo>> GetUserOnBehalfReferenceInfos(GetUserOnBehalfReferenceInfosRequest request);
        [MustUseReturnValue]
        Response<UserPagedResult> GetUserPage(GetUserPageRequest request);
        [MustUseReturnValue]
        ResponseList<KeyedResult<int, User>> GetUsers(GetUsersRequest request);
        [MustUseReturnValue]
        ResponseList<KeyedResult<string, User>> GetUsersByNames(GetUsersByNamesRequest request);
        [MustUseReturnValue]
        Response<GetResult<UserUsageModel>> GetUserUsage(GetUserUsageRequest request);
        /// <summary>
        /// Both uniqueness checks return Response&lt;bool&gt;, like IsTrusteeNameUnique on the
        /// trustee client.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsEMailUnique(IsEMailUniqueRequest request);
        [MustUseReturnValue]
        Response<bool> IsUserNameUnique(IsUserNameUniqueRequest request);
        [MustUseReturnValue]
        Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.EntityDescriptor>> LookupUsers(LookupUsersRequest request);
        [MustUseReturnValue]
        Response<Unit> ResetFailedPasswordAttempts(ResetFailedPasswordAttemptsCommand command);
        [MustUseReturnValue]
        Response<ChangePasswordResultCode> SetPassword(SetPasswordCommand command);
        [MustUseReturnValue]
        Response<TrusteeReference> UpdateUser(UpdateUserCommand command);
        /// <summary>
        /// UpdateUsers returns Response&lt;Unit&gt;, while UpdateUser above returns a
        /// TrusteeReference.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdateUsers(UpdateUsersCommand command);
    }
}
