/*
 * Holds the full state of one user account: identity and names, audit info, login, logout and
 * failed-password timestamps, status flags, organizational unit, credentials and the
 * UserOnBehalfReference entries linked to it. The debugger display shows Id and Name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients;

[DebuggerDisplay("User: Id={Id} Name={Name}")]
public class User
{
    public ModificationInfo CreatedInfo { get; set; }
    public DateTimeOffset? DeletedAt { get; set; }
    public NullableTraceInfo DisabledInfo { get; set; }
    public bool DisableTokenRefresh { get; set; }
    public string DisplayName { get; set; }
    public string EMail { get; set; }
    public int FailedPasswordAttemptsCount { get; set; }
    public DateTimeOffset? FirstLoggedInAt { get; set; }
    public int Id { get; set; }
    public bool IsDeleted { get; set; }
    public bool IsDisabled { get; set; }
    public bool IsScrambled { get; set; }
    public bool IsSelectAsOperatorInCaseOfUsersOfBehalfPossible { get; set; }
    public bool IsTwoFaEnabled { get; set; }
    public TrusteeKind Kind { get; set; }
    public DateTimeOffset? LastLoggedInAt { get; set; }
    public DateTimeOffset? LastLoggedInWithRefreshTokenAt { get; set; }
    public DateTimeOffset? LastLoggedOutAt { get; set; }
    public DateTimeOffset? LastPasswordAttemptFailedAt { get; set; }
    public string Name { get; set; }
    public OrganizationalUnit OrganizationalUnit { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
    public UserCredentials UserCredentials { get; set; }
    public IList<UserOnBehalfReference> UsersOnBehalf { get; set; }

    public User()
    {
        // UsersOnBehalf starts as an empty list, so a new User can be filled or enumerated without
        // a null check. Other reference properties, such as UserCredentials and
        // OrganizationalUnit, stay null until set.
        UsersOnBehalf = new List<UserOnBehalfReference>();
    }
}
