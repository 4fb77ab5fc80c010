/*
 * Shared security constants and enumerations: login security modes, result codes for the password
 * login, the refresh-token login and the password-reset operations, and fixed names, ids and
 * string length limits. There is no logic here, only const fields and enum members. A C# const is
 * a compile-time value that is copied into each assembly that references it, so a changed value
 * reaches callers only after they are rebuilt. Every enum below numbers its members explicitly
 * from 1, so 0, the default of an unset enum field, matches no named member.
 */
#nullable enable

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Members carry explicit numbers, so inserting a new member does not shift the existing ones.
/// SecurityConstants.DefaultLoginSecurityKind picks PasswordOtpIfEnabled, which is 2, from this
/// list.
/// </summary>
public enum LoginSecurityKind
{
    Password = 1,
    PasswordOtpIfEnabled = 2,
    PasswordIpOrOtpIfEnabled = 3,
    PasswordIpOrOtp = 4,
    PasswordIpOtpIfEnabled = 5,
    PasswordIpOtp = 6,
}

/// <summary>
/// Only Success is 1, and every other member is nonzero too, so a test such as value != 0 would
/// also accept all of the failure codes.
/// </summary>
public enum LoginResultCode
{
    Success = 1,
    InvalidCredentials = 2,
    UserDisabled = 3,
    IpBlocked = 4,
    OneTimePasswordRequired = 5,
    InvalidOneTimePassword = 6,
    OneTimePasswordDisabled = 7,
    WaitBeforeNextAttempt = 8,
}

/// <summary>
/// The numbers overlap LoginResultCode with different meanings. InvalidCredentials is 3 here, but 3
/// cast to LoginResultCode is UserDisabled, so values must never be converted between the two enums
/// by number.
/// </summary>
public enum SeldatixLoginResultCode
{
    Success = 1,
    InvalidUserContractCode = 2,
    InvalidCredentials = 3,
    QualaraUserDisabled = 4,
    InvalidApiCredentials = 5,
    SeldatixPreventsLoginAbility = 6,
}

public enum RefreshTokenLoginResultCode
{
    Success = 1,
    RefreshTokenIsDisabledForUser = 2,
    RefreshTokenNotFound = 3,
    RefreshTokenExpired = 4,
    RefreshTokenIsNotActive = 5,
}

/// <summary>
/// Unlike the other result enums here, the success member Done is the last value, 4, not 1.
/// </summary>
public enum RequestResetPasswordResult
{
    AccessDenied = 1,
    UserNotExist = 2,
    UserEMailIsMissing = 3,
    Done = 4,
}

/// <summary>
/// Success is 1 here, while AccessDenied is 3 rather than the 1 it has in
/// RequestResetPasswordResult, so the two reset enums are not interchangeable by number.
/// </summary>
public enum ResetPasswordWithLoginOptionsResultCodes
{
    Success = 1,
    Failed = 2,
    AccessDenied = 3,
    UserNotFound = 4,
    UserEMailIsMissing = 5,
    LoginOptionNotFound = 6,
    NotSupported = 7,
    NotEnabled = 8
}

public static class ResetPasswordConstants
{
    /// <summary>
    /// The value is a hand-written snake_case string, not a nameof result, so renaming the constant
    /// leaves the text unchanged.
    /// </summary>
    public const string ResetPasswordTokenQueryParamName = "reset_password_token";
}

public static class SecurityConstants
{
    public const int PasswordMaxLength = 50;
    public const int DomainNameMaxLength = 50;
    public const int String50Length = 50;
    public const int String100Length = 100;
    public const int String255Length = 255;
    public const int HttpUrlLength = 2000;
    public const int MediumStringLength = 1000;
    /// <summary>
    /// BigStringLength and HttpUrlLength both hold 2000 but are separate constants, so changing one
    /// leaves the other as it is.
    /// </summary>
    public const int BigStringLength = 2000;
    /// <summary>
    /// String1KLength is 1024, not the 1000 held by MediumStringLength, so pick a constant by the
    /// exact number needed.
    /// </summary>
    public const int String1KLength = 1024;
    /// <summary>
    /// 8 * 1024 is folded at compile time to 8192, and String16KLength below works out to 16384.
    /// </summary>
    public const int String8KLength = 8 * 1024;
    public const int String16KLength = 16 * 1024;
    public const int IpAddressMaskMaxLength = 18;
    public const int LoginOptionDisplayNameLength = 50;
    public const int GroupDescriptionLength = 2500;
    public const int TrusteeDisplayNameMaxLength = 255;
    public const int TrusteeNameMaxLength = 50;
    public const int MinTokenExpirationMinutes = 10;

    public const LoginSecurityKind DefaultLoginSecurityKind = LoginSecurityKind.PasswordOtpIfEnabled;
}

/// <summary>
/// These values are hand-written dotted strings rather than nameof results, so a member's name and
/// its text can differ and can be changed independently.
/// </summary>
public static class SecurityEntityTypeSystemNames
{
    public const string UIPermissions = "GeneralPermissions.UI";
    public const string SecurityGlobal = "Security.Global";
    public const string FeaturePermissionsRoot = "FeaturePermissions.Root";
    public const string GeneralPermissionRoot = "GeneralPermissions.Root";
    public const string ApplicationPermissionsRoot = "ApplicationPermissions.Root";
    public const string ApplicationPermissionsService = "ApplciationPermissions.Service";
    public const string OrganizationalUnitRoot = "Security.OrganizationalUnit";
    public const string OrganizationalUnit = "Security.OrganizationalUnit";
}

public static class SecurityHelpTags
{
    public const string ScreenSecurityUserList = "ScreenSecurityUserList";
    public const string ScreenSecurityUserEdit = "ScreenSecurityUserEdit";
    public const string ScreenSecurityGroupList = "ScreenSecurityGroupList";
    public const string ScreenSecurityGroupEdit = "ScreenSecurityGroupEdit";
    public const string ScreenBlockIp = "ScreenBlockIp";
}

public static class SecurityNavigationConstants
{
    public const string GlobalEntityTypeSystemName = "security.navigation";
    public const int GlobalEntityId = 1;

    public const string PermissionTypeCategorySystemName = "security.navigation";
    public const string AccessSecurityUsersPermission = "navigation.access.security.users";
    public const string AccessSecurityGroupsPermission = "navigation.access.security.groups";
    public const string AccessSecurityBlockIpPermission = "navigation.access.security.blockip";
}

public static class SecurityPermissionTypeSystemNames
{
    public const string CreateUser = "User.Create";
    public const string DeleteUser = "User.Delete";
    public const string EditUser = "User.Edit";
    public const string EnableDisableUser = "User.EnableDisable";
    public const string UIPermissionsKeyboardUser = "UIPermissions.KeyboardUser";
    public const string UIPermissionsKeyboardDevice = "UIPermissions.KeyboardDevice";
    public const string ChangeOtherUserPasswords = "ChangeOtherUserPasswords";
    public const string EnableDisableOtherUserTwoFa = "User.EnableDisableOtherUserTwoFa";
    public const string BlockIpManage = "BlockIp.Manage";
    public const string OrganizationalUnitCreate = "OrganizationalUnit.Create";
    public const string OrganizationalUnitEdit = "OrganizationalUnit.Edit";
    public const string OrganizationalUnitArchive = "OrganizationalUnit.Archive";
    public const string OrganizationalUnitAccess = "OrganizationalUnit.Access";
    public const string ServicePermissionsAccess = "ServicePermissions.Access";
    public const string UIPermissionsAllowUserPermissionSetup = "UIPermissions.AllowUserPermissionSetup";
    public const string MembershipAdd = "Membership.Add";
    public const string MembershipRemove = "Membership.Remove";
    public const string OrganizationalUnitShowFinancialEntries = "OrganizationalUnit.ShowFinancialEntries";
}

public static class SecurityPushMessageTypeNames
{
    public const string AllSessionsLoggedOutMessageTypeName = "AllSessionsLoggedOutMessagePayload";
}

public static class UiEntity
{
    public const int ExternalId = 1;
}

public static class ServicePermissionRootEntity
{
    public const int ExternalId = 1;
}

public static class OrganizationalUnits
{
    public const int RootId = -1;
}

public static class SecurityUsers
{
    public const string SystemName = "system";
    /// <summary>
    /// SystemUserId is -1 and AdminId is 1, and the same -1 also appears as
    /// OrganizationalUnits.RootId, so an id alone does not say which kind of entity it names.
    /// </summary>
    public const int SystemUserId = -1;
    public const string AgentUserName = "AgentUser";
    public const string GuestName = "guest";
    public const string AdminName = "admin";
    public const int AdminId = 1;
    public const string TestAdminName = "testadmin";
}

public enum PermissionValue
{
    Allow = 1,
    Deny = 2
}

public enum TrusteeKind
{
    Group = 1,
    User = 2
}

public enum QueryGroupBy
{
    Id = 1,
    Name = 2
}

public enum QueryUserBy
{
    Id = 1,
    Name = 2
}

public enum MembershipOperationType
{
    Add = 1,
    Remove = 2
}

public enum UserUsageKind
{
    UserOnBehalfPrincipals = 1,
    UserIsSystem = 2
}

/// <summary>
/// The sort keys are numbered 1 to 7, so a new sort column would take the next free number, 8.
/// </summary>
public enum UserSortProperty
{
    Name = 1,
    DisplayName = 2,
    OrganizationalUnitDisplayName = 3,
    LastLoginDate = 4,
    DisabledAt = 5,
    FailedPasswordAttemptsCount = 6,
    LastLoggedInWithRefreshTokenAt = 7
}

public enum MembershipSortProperty
{
    OrganizationalUnitName = 1,
    GroupName = 2,
    TrusteeName = 3,
    CreatedAt = 4
}
