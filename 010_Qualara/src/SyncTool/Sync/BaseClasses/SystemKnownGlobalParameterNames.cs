/*
 * Names the global parameters the system itself supplies, each equal to its own field name through
 * nameof, and returns them as a set.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Sync.BaseClasses
{
    public static class SystemKnownGlobalParameterNames
    {
        public static string ApplicationRootDirectory = nameof(ApplicationRootDirectory);
        public static string UserName = nameof(UserName);
        public static string Platform = nameof(Platform);
        public static string TenantName = nameof(TenantName);
        public static string OrganizationalUnitId = nameof(OrganizationalUnitId);
        public static string OrganizationalUnit = nameof(OrganizationalUnit);
        public static string PasswordCredential = nameof(PasswordCredential);

        public static HashSet<string> GetKnownParameterNames()
        {
            // A new set is built on each call from the fields' current values, so callers may
            // change it freely.
            return new HashSet<string>
            {
                ApplicationRootDirectory,
                UserName,
                Platform,
                TenantName,
                OrganizationalUnitId,
                OrganizationalUnit,
                PasswordCredential
            };
        }
    }
}
