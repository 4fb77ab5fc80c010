/*
 * Immutable records that report, for each background worker, the pending work of each tenant and
 * whether the worker tracks tenants in progress.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.System.Tenant;
using ExhaustiveMatching;

namespace Qualara.Core.Workers
{
    public record BackgroundWorkersStatusResult(IList<BackgroundWorkerStatus> Statuses);

    public record BackgroundWorkerStatus(string Name, IList<BackgroundWorkerTenantStatus> TenantsStatuses,
        WorkerTenantsInProgress TenantsInProgress);

    public record BackgroundWorkerTenantStatus(string TenantName, PendingWorkStatus PendingWork)
    {
        /// <summary>
        /// A BatchesCount kind counts as work only when the count is positive, and a null count
        /// compares false. Some is always work, and any other kind throws.
        /// </summary>
        public bool HasWorkToDo => PendingWork.Kind switch
        {
            PendingWorkKind.BatchesCount => PendingWork.BatchesCount > 0,
            PendingWorkKind.Some => true,
            _ => throw ExhaustiveMatch.Failed(PendingWork.Kind)
        };
    }

    public record PendingWorkStatus(PendingWorkKind Kind, int? BatchesCount = null);

    /// <summary>
    /// Tenants stays null when tracking is unsupported or not given.
    /// </summary>
    public record WorkerTenantsInProgress(
        bool Supported,
        IList<TenantDescriptor>? Tenants = null);
}
