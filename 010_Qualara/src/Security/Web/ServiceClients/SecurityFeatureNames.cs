/*
 * Holds three shared FeatureName values, each built once with "Security" as its first argument and
 * a distinct second string, and reused as static readonly fields.
 */
using Qualara.Core.Contract.Api.System;
using System.Runtime.CompilerServices;

namespace Qualara.Security.Web.ServiceClients
{
    public static class SecurityFeatureNames
    {
        public static readonly FeatureName Security_BasicSecurity = new FeatureName("Security", "Security.BasicSecurity");
        public static readonly FeatureName Security_ResetPassword = new FeatureName("Security", "Security.ResetPassword");
        public static readonly FeatureName System = new FeatureName("Security", "System");
    }
}
