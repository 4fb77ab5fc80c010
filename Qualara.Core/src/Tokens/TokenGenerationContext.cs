using Qualara.Core.Contract.Api.System.Tenant;
using System;
using System.Collections.Generic;

namespace Qualara.Core.Tokens
{
    /// <summary>
    /// Container for all data gathered during login that it needed to generate new 
    /// authentication token.
    /// </summary>
    public class TokenGenerationContext
    {
        /// <summary>
        /// Null application or feature lists become empty lists, so consumers never see null.
        /// </summary>
        public TokenGenerationContext(
            string userName,
            int userId,
            string originalUserName,
            int? originalUserId,
            int organizationalUnitId,
            TenantDescriptor tenant,
            int loginOptionId,
            IList<string> allowedApplications,
            IList<string> allowedFeatures,
            TimeSpan expirationPeriod)
        {
            UserName = userName;
            UserId = userId;
            OriginalUserName = originalUserName;
            OriginalUserId = originalUserId;
            OrganizationalUnitId = organizationalUnitId;
            Tenant = tenant;
            LoginOptionId = loginOptionId;
            // These lists are kept by reference, so changes made by the caller later are seen
            // here.
            AllowedApplications = allowedApplications ?? new List<string>();
            AllowedFeatures = allowedFeatures ?? new List<string>();
            ExpirationPeriod = expirationPeriod;
        }

        /// <summary>
        /// During impersonation this is the impersonated user, paired with UserId.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Current user regardless of impersonation. In case of impersonation, this is
        /// the companion impersonated user.
        /// </summary>
        public int UserId { get; private set; }

        /// <summary>
        /// User name of user that started an impersonation. <c>null</c> otherwise.
        /// </summary>
        public string OriginalUserName { get; private set; }

        /// <summary>
        /// user id of user that started an impersonation. <c>null</c> otherwise.
        /// </summary>
        public int? OriginalUserId { get; private set; }

        public int OrganizationalUnitId { get; private set; }

        public TenantDescriptor Tenant { get; private set; }

        /// <summary>
        /// Stays mutable after construction, unlike the other properties. It is set once a password
        /// reset has completed.
        /// </summary>
        public int LoginOptionId { get; private set; }

        /// <summary>
        /// List of services (e.g. Agil, Oltp, ...) that the user can use.
        /// </summary>
        public IList<string> AllowedApplications { get; private set; }

        /// <summary>
        /// List of features (i. e. e-mail/PK) assigned to the tenant that the 
        /// user can access
        /// </summary>
        public IList<string> AllowedFeatures { get; private set; }

        /// <summary>
        /// The duration of the token validity
        /// </summary>
        public TimeSpan ExpirationPeriod { get; private set; }

        /// <summary>
        /// If not null, a password reset was successfully completed.
        /// </summary>
        public int? ResetPasswordOperationId { get; set; }

    }
}
