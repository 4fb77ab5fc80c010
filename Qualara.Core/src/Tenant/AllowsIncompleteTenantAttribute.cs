using System;

namespace Qualara.Core.Tenant
{
    /// <summary>
    /// Attribute disabling the "tenant readiness" of our distributed system.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Interface, Inherited = false)]
    public class AllowsIncompleteTenantAttribute : Attribute { }
}
