/*
 * Holds the tenant, token lifetime, organizational unit and login option used for impersonation.
 * With a private constructor and private setters, instances come only from CreateEmpty, Create or
 * the nested builder, which as a nested type may set them. CreateEmpty leaves every value null.
 * Create pins the unit and login option at -1. The builder copies only what its With methods
 * received.
 */
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Core.Authentication
{
    public class ImpersonationSettings
    {
        private const int RootOrganizationalUnitId = -1;
        private const int QualaraLoginOptionId = -1;

        private ImpersonationSettings()
        {
        }

        public TenantDescriptor TenantDescriptor { get; private set; }
        public int? AccessTokenExpirePeriodInHours { get; private set; }
        public int?           OrganizationalUnitId        { get; private set; }
        public int?           LoginOptionId               { get; private set; }

        public static ImpersonationSettings CreateEmpty() => new ImpersonationSettings();

        /// <summary>
        /// Fixes organizational unit and login option at -1 for the root unit and Qualara login.
        /// </summary>
        public static ImpersonationSettings Create(TenantDescriptor tenantDescriptor,
                                                   int? accessTokenExpirePeriodInHours)
        {
            return new ImpersonationSettings()
            {
                TenantDescriptor = tenantDescriptor,
                AccessTokenExpirePeriodInHours =
                    accessTokenExpirePeriodInHours,
                OrganizationalUnitId = RootOrganizationalUnitId,
                LoginOptionId = QualaraLoginOptionId
            };
        }

        /// <summary>
        /// Each With method overwrites its field and returns the same builder for chaining. A field
        /// that is never set stays null in the result.
        /// </summary>
        public class ImpersonationSettingsBuilder
        {
            private TenantDescriptor _tenantDescriptor;
            private int?           _accessTokenExpirePeriodInHours;
            private int?           _organizationalUnitId;
            public ImpersonationSettingsBuilder WithTenantDescriptor(TenantDescriptor tenantDescriptor)
            {
                _tenantDescriptor = tenantDescriptor;
                return this;
            }
            
            public ImpersonationSettingsBuilder WithOrganizationalUnit(int organizationalUnitId)
            {
                _organizationalUnitId = organizationalUnitId;
                return this;
            }
            public ImpersonationSettingsBuilder WithAccessTokenExpirePeriodInHours(int accessTokenExpirePeriodInHours)
            {
                _accessTokenExpirePeriodInHours = accessTokenExpirePeriodInHours;
                return this;
            }

            public ImpersonationSettings Create()
            {
                // LoginOptionId is not assigned here, so settings from the builder have a null
                // login option, while those from Create carry -1.
                return new ImpersonationSettings()
                {
                    TenantDescriptor = _tenantDescriptor,
                    OrganizationalUnitId = _organizationalUnitId,
                    AccessTokenExpirePeriodInHours = _accessTokenExpirePeriodInHours
                };
            }
        }
    }
}
