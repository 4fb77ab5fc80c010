/*
 * Turns a claims identity into a user, tenant and permission snapshot, and builds such claims
 * identities. CreateClaimsIdentity writes the claim set that FromClaimsIdentity reads back, and
 * FromClaimsIdentity returns the shared Empty instance when a required claim is missing. Current
 * reads the thread principal and caches the parsed result per thread, keyed on the ClaimsIdentity
 * reference. The impersonation helpers build an identity for another user, or for the system user.
 * They record the caller as the original user and inherit its organizational unit, login option
 * and tenant unless the settings override them. Application and feature checks always pass for the
 * system user.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using Qualara.Core.Authentication;
using Qualara.Core.Contract.Api.System.Identity;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Extensions.Polyfills;
using Qualara.Core.Operations;

// ReSharper disable PossibleMultipleEnumeration

namespace Qualara.Core.Identity
{
    public class UserIdentity
    {
        /// <summary>
        /// Paired with SystemUserName in CreateSystemUserDescriptor. IsSystem tests only the name,
        /// not this id.
        /// </summary>
        public static readonly int SystemUserId = -1;

        /// <summary>
        /// Set on every identity from CreateClaimsIdentity. A ClaimsIdentity with a non-empty
        /// authentication type reports IsAuthenticated as true.
        /// </summary>
        private const string AuthenticationType = "OAuthTest";

        // Claim Types
        private const string ClaimTypesTenantDomainName = "urn:x-cloud-retail:tenantDomainName";

        private const string ClaimTypesAllowedApplications = "urn:x-cloud-retail:applications";

        private const string ClaimTypesAllowedFeatures = "urn:x-cloud-retail:features";

        private const string ClaimTypesTenantKind = "urn:x-cloud-retail:tenantKind";

        private const string ClaimTypesOriginalUserName = "urn:x-cloud-retail:originalUserName";

        private const string ClaimTypesOriginalUserId = "urn:x-cloud-retail:originalUserId";

        private const string ClaimTypesLoginOptionId = "urn:x-cloud-retail:LoginOptionId";

        private const string ClaimTypesUserId = "urn:x-cloud-retail:userId";

        private const string ClaimTypesOrganizationalUnitId = "urn:x-cloud-retail:organizationalUnitId";
        /// <summary>
        /// Written only as a presence marker with an empty value. FromClaimsIdentity does not map
        /// it to a property.
        /// </summary>
        public const string ClaimTypesForResetPassword = "urn:x-cloud-retail:forResetPassword";
        public const string ClaimTypesResetPasswordOperationId = "urn:x-cloud-retail:resetPasswordOperationId";

        /// <summary>
        /// Every claim type here must be present, compared case-insensitively, or
        /// FromClaimsIdentity returns Empty. Claims not listed here, such as user id, applications
        /// or the original user, fall back to defaults when absent.
        /// </summary>
        private static readonly string[] _requiredClaimsNames =
        [
            ClaimTypes.Name, ClaimTypes.Expiration, ClaimTypesTenantDomainName, ClaimTypesTenantKind,
            ClaimTypesOrganizationalUnitId
        ];

        /// <summary>
        /// Sentinel for "no usable identity". It has ids of 0, the default tenant and an expiry of
        /// DateTimeOffset.MaxValue.
        /// </summary>
        public static readonly UserIdentity Empty = new UserIdentity(UserDescriptor.Empty, UserDescriptor.Empty, 0,
            TenantDescriptor.Default,
            0, DateTimeOffset.MaxValue);

        /// <summary>
        /// Comes from the ClaimTypes.Hash claim, which CreateClaimsIdentity fills with a new GUID
        /// on each call. Two identities for the same user therefore get different TokenIds.
        /// </summary>
        public string TokenId { get; private set; } = string.Empty;

        /// <summary>
        /// Holds the last ClaimsIdentity parsed on this thread together with its result. Each
        /// thread starts with (null, null), so its first Current call always parses.
        /// </summary>
        [ThreadStatic]
        // (CachedUserIdentity, ClaimsIdentity)
        private static (UserIdentity, ClaimsIdentity) _identityCache;

        /// <summary>
        /// Both sets start empty, so an identity without these claims allows no application or
        /// feature unless it is the system user.
        /// </summary>
        private HashSet<string> _applications = [];
        private HashSet<string> _features = [];

        public const string SystemUserName = "system";

        private UserIdentity(UserDescriptor user, UserDescriptor originalUser, int organizationalUnitId,
            TenantDescriptor tenantDescriptor,
            int loginOptionId, DateTimeOffset expiresOn)
        {
            User = user;
            OriginalUser = originalUser;
            TenantDescriptor = tenantDescriptor;
            ExpiresOn = expiresOn;
            OrganizationalUnitId = organizationalUnitId;
            LoginOptionId = loginOptionId;
        }

        public UserDescriptor User { get; }

        public UserDescriptor OriginalUser { get; }
        public TenantDescriptor TenantDescriptor { get; }

        public DateTimeOffset ExpiresOn { get; }

        public int OrganizationalUnitId { get; }

        public int LoginOptionId { get; }
        /// <summary>
        /// Null when the claim is absent or not an integer.
        /// </summary>
        public int? ResetPasswordOperationId { get; private set; } = null;

        /// <summary>
        /// Reference comparison with the sentinel. An identity parsed from claims is never Empty,
        /// even when its values match.
        /// </summary>
        public bool IsEmpty => this == Empty;

        public bool IsSystem => User.Name == SystemUserName;

        public bool IsOriginalSystem => OriginalUser?.Name == SystemUserName;

        /// <summary>
        /// Null when there is no principal or its identity is not a ClaimsIdentity.
        /// </summary>
        public static ClaimsIdentity CurrentClaimsIdentity => Thread.CurrentPrincipal?.Identity as ClaimsIdentity;

        public static UserIdentity Current
        {
            get
            {
                var claimsIdentity = CurrentClaimsIdentity;
                if (claimsIdentity == null)
                {
                    return Empty;
                }

                // The comparison is by reference. Replacing the principal's identity with a new
                // object that holds the same claims still triggers a reparse.
                if (claimsIdentity == _identityCache.Item2)
                {
                    return _identityCache.Item1;
                }

                _identityCache.Item2 = claimsIdentity;
                _identityCache.Item1 = FromClaimsIdentity(claimsIdentity);
                return _identityCache.Item1;
            }
        }

        /// <summary>
        /// Uses the set's default comparer, so "Sales" and "sales" are different entries.
        /// </summary>
        public bool IsServiceAppAllowed(string appName) => IsSystem || _applications.Contains(appName);

        /// <summary>
        /// The argument is looked up in the feature set, not the application set.
        /// </summary>
        public bool IsFeatureAllowed(string appName) => IsSystem || _features.Contains(appName);

        private static int? ToNullableInt(string str) => int.TryParse(str, out var intValue) ? intValue : null;

        /// <summary>
        /// The wrapped identity yields Empty unless it already carries all the required claims.
        /// </summary>
        public static UserIdentity FromIdentity(IIdentity identity) => FromClaimsIdentity(new ClaimsIdentity(identity));

        public static UserIdentity FromClaimsIdentity(ClaimsIdentity claimsIdentity)
        {
            if (!MatchesExpectedClaims(claimsIdentity))
            {
                return Empty;
            }

            var originalUserName = GetClaim(claimsIdentity, ClaimTypesOriginalUserName);
            var originalUserId = ToNullableInt(GetClaim(claimsIdentity, ClaimTypesOriginalUserId));

            var tenantDomainName = GetClaim(claimsIdentity, ClaimTypesTenantDomainName);
            // Enum.Parse throws when the claim is present but does not name a TenantKind member.
            // Such an identity fails here rather than coming back as Empty.
            var tenantKind = (TenantKind)Enum.Parse(typeof(TenantKind), GetClaim(claimsIdentity, ClaimTypesTenantKind));

            // CreateClaimsIdentity writes this value with the invariant culture, so it parses
            // back. An unparseable value becomes one hour from now.
            if (!DateTimeOffset.TryParse(GetClaim(claimsIdentity, ClaimTypes.Expiration), CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out var tokenExpiration))
            {
                tokenExpiration = GetExpirationDefault();
            }

            // Missing or non-numeric ids become 0.
            var userId = GetUserId(claimsIdentity);
            var organizationalUnitId = GetOrganizationalUnitId(claimsIdentity);
            var loginOptionId = GetLoginOptionId(claimsIdentity);

            UserDescriptor originalUser = null;
            // The original user exists only when both its name and a numeric id are present;
            // otherwise OriginalUser stays null.
            if (originalUserId.HasValue && originalUserName != null)
            {
                originalUser = new UserDescriptor(originalUserId.Value, originalUserName);
            }

            // claimsIdentity.Name reads the identity's name claim type, which is ClaimTypes.Name
            // by default.
            var result = new UserIdentity(new UserDescriptor(userId, claimsIdentity.Name),
                originalUser,
                organizationalUnitId,
                new TenantDescriptor(tenantDomainName, tenantKind),
                loginOptionId,
                tokenExpiration)
            {
                TokenId = GetClaim(claimsIdentity, ClaimTypes.Hash), ResetPasswordOperationId=GetClaimAsNullableInt(claimsIdentity, ClaimTypesResetPasswordOperationId)
            };

            var allowedApplications = GetClaim(claimsIdentity, ClaimTypesAllowedApplications);
            if (allowedApplications != null)
            {
                // The list is split on commas; for example, "Sales,Stock" gives {"Sales",
                // "Stock"}. An empty claim value gives a set containing one empty string.
                result._applications = allowedApplications.Split(',').ToHashSet();
            }

            var applicationFeatures = GetClaim(claimsIdentity, ClaimTypesAllowedFeatures);
            if (applicationFeatures != null)
            {
                result._features = applicationFeatures.Split(',').ToHashSet();
            }

            return result;
        }

        /// <summary>
        /// TryParse leaves userId at 0 on failure. Unlike GetClaimAsIntOrDefault, this needs a
        /// non-null identity, which is why the impersonation code checks for null first.
        /// </summary>
        private static int GetUserId(ClaimsIdentity claimsIdentity)
        {
            int.TryParse(GetClaim(claimsIdentity, ClaimTypesUserId), out var userId);
            return userId;
        }

        private static int GetOrganizationalUnitId(ClaimsIdentity claimsIdentity) =>
            GetClaimAsIntOrDefault(claimsIdentity, ClaimTypesOrganizationalUnitId);

        private static int GetLoginOptionId(ClaimsIdentity claimsIdentity) =>
            GetClaimAsIntOrDefault(claimsIdentity, ClaimTypesLoginOptionId);

        private static bool MatchesExpectedClaims(ClaimsIdentity claimsIdentity)
        {
            foreach (var requiredClaimsName in _requiredClaimsNames)
            {
                if (!claimsIdentity.HasClaim(c =>
                        string.Equals(c.Type, requiredClaimsName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return false;
                }
            }

            return true;
        }

        private static string GetClaim(ClaimsIdentity identity, string key) =>
            identity.Claims.FirstOrDefault(t => t.Type == key)?.Value;

        /// <summary>
        /// Tolerates a null identity and returns 0. The impersonation helpers rely on this when no
        /// current identity exists.
        /// </summary>
        private static int GetClaimAsIntOrDefault(ClaimsIdentity identity, string key) =>
            int.TryParse(identity?.Claims.FirstOrDefault(t => t.Type == key)?.Value, out var res) ? res : 0;

        private static int? GetClaimAsNullableInt(ClaimsIdentity identity, string key) =>
            int.TryParse(identity.Claims.FirstOrDefault(t => t.Type == key)?.Value, out var res) ? res : null;

        /// <summary>
        /// Defaults to one hour after the current local time when no period is given.
        /// </summary>
        private static DateTimeOffset GetExpirationDefault(int? hours = null) =>
            DateTimeOffset.Now.AddHours(hours ?? 1);

        /// <summary>
        /// Always writes all five required claims, so FromClaimsIdentity can parse the result as
        /// long as the tenant kind's string parses back. Lists are joined with commas, so an entry
        /// that itself contains a comma is read back as two entries.
        /// </summary>
        public static ClaimsIdentity CreateClaimsIdentity(string userName, int userId, string originalUserName,
            int? originalUserId, int organizationalUnitId, DateTimeOffset expiresOn, TenantDescriptor tenantDescriptor,
            int loginOptionId, IList<string> applications = null, IList<string> features = null,
            bool forResetPassword = false, int? resetPasswordOperationId = null)
        {
            var claims = new List<Claim>
            {
                new Claim(ClaimTypes.Hash, Guid.NewGuid().ToString()),
                new Claim(ClaimTypes.Name, userName),
                new Claim(ClaimTypes.Expiration,
                    expiresOn.ToString(CultureInfo.InvariantCulture)),
                new Claim(ClaimTypesTenantKind, tenantDescriptor.TenantKind.ToString()),
                new Claim(ClaimTypesTenantDomainName, tenantDescriptor.DomainName),
                new Claim(ClaimTypesUserId, userId.ToString()),
                new Claim(ClaimTypesOrganizationalUnitId, organizationalUnitId.ToString()),
                new Claim(ClaimTypesLoginOptionId, loginOptionId.ToString())
            };

            if (applications != null)
            {
                claims.Add(new Claim(ClaimTypesAllowedApplications, string.Join(",", applications)));
            }

            if (features != null)
            {
                claims.Add(new Claim(ClaimTypesAllowedFeatures, string.Join(",", features)));
            }

            if (originalUserName != null)
            {
                claims.Add(new Claim(ClaimTypesOriginalUserName, originalUserName));
            }

            if (originalUserId.HasValue)
            {
                claims.Add(new Claim(ClaimTypesOriginalUserId, originalUserId.ToString()));
            }

            if (forResetPassword)
            {
                claims.Add(new Claim(ClaimTypesForResetPassword, string.Empty));
            }

            if (resetPasswordOperationId.HasValue)
            {
                claims.Add(
                    new Claim(ClaimTypesResetPasswordOperationId, resetPasswordOperationId.Value.ToString()));
            }

            return new ClaimsIdentity(claims, AuthenticationType);
        }

        public static ClaimsIdentity CreateSystemClaimsIdentity(ImpersonationSettings settings = null) =>
            CreateImpersonationClaimsIdentity(CreateSystemUserDescriptor(), settings);

        public static UserDescriptor CreateSystemUserDescriptor() =>
            new UserDescriptor(SystemUserId, SystemUserName);

        public static ClaimsIdentity CreateImpersonationClaimsIdentity(UserDescriptor userDescriptor,
            ImpersonationSettings settings = null)
        {
            // A null settings object becomes empty settings, so every value below falls back to
            // the current identity or the operation context.
            settings ??= ImpersonationSettings.CreateEmpty();

            var originalUserName = CurrentClaimsIdentity?.Name;
            // Without a current identity the original id is 0, not null. Because it is passed as
            // an int?, the original-user-id claim is written in every case.
            var originalUserId = CurrentClaimsIdentity != null ? GetUserId(CurrentClaimsIdentity) : 0;
            var organizationalUnitId = settings.OrganizationalUnitId ?? GetOrganizationalUnitId(CurrentClaimsIdentity);
            var loginOptionId = settings.LoginOptionId ?? GetLoginOptionId(CurrentClaimsIdentity);
            // The tenant comes from the settings or from OperationContext.Current; it is not read
            // from the current claims.
            var tenantDescriptor = settings.TenantDescriptor ?? OperationContext.Current.TenantDescriptor;

            // No applications or features are passed, so the new identity carries no permission
            // claims. Only an identity whose name is "system" then passes the permission checks.
            return CreateClaimsIdentity(userDescriptor.Name, userDescriptor.Id, originalUserName,
                originalUserId, organizationalUnitId, GetExpirationDefault(settings.AccessTokenExpirePeriodInHours),
                tenantDescriptor,
                loginOptionId);
        }
    }
}
