/*
 * Event carrying the per-tenant migration results of a startup database update, exposing the given
 * list through a read-only interface.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Service.System;
using Qualara.Core.EventBus;

namespace Qualara.Core.Events
{
    public class OnStartDatabaseUpdateCompleted : Event
    {
        public IReadOnlyList<TenantMigrationResult> MigrationResults { get; }

        public OnStartDatabaseUpdateCompleted(List<TenantMigrationResult> migrationResults)
        {
            MigrationResults = migrationResults;
        }
    }
}
