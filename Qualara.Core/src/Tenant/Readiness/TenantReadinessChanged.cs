using Qualara.Core.EventBus;

namespace Qualara.Core.Tenant.Readiness
{
    /// <summary>
    /// Emited when the tenant readiness gets checked
    /// all mandatory async routines should already be approved at this time 
    /// </summary>
    public class TenantReadinessChanged : Event
    {
        public TenantReadinessResult ReadinessResult { get; }

        /// <summary>
        /// Carries the readiness result as it was at the time of the check.
        /// </summary>
        public TenantReadinessChanged(TenantReadinessResult readinessResult)
        {
            this.ReadinessResult = readinessResult;
        }
    }
}
