/*
 * Flag set of things a tenant awaits; Ready is zero, so AwaitingDatabases combined with
 * AwatingMetadata gives 5.
 */
using System;

namespace Qualara.Core.Tenant.Readiness
{
    [Flags]
    public enum TenantReadyResultKind
    {
        Ready = 0,

        AwaitingDatabases = 1,

        AwatingModelInits = 2,

        AwatingMetadata = 4
    }
}
