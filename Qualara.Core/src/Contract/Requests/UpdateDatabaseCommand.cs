/*
 * Command listing tenant database settings and the tenants whose schemas are incomplete, each
 * paired with a template schema name.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Data.Settings;
using Qualara.Core.Server.Roslyn;

namespace Qualara.Core.Contract.Requests
{
    public class UpdateDatabaseCommand : Command
    {
        /// <summary>
        /// Both required lists carry SuppressRequiredValidation, and Validate below checks nothing.
        /// </summary>
        [SuppressRequiredValidation]
        public required List<TenantDatabaseSettings> TenantDbSettings { get; init; }

        [SuppressRequiredValidation]
        public required List<TenantSchemaInfo> TenantsWithIncompleteDbs { get; init; }

        public override void Validate()
        {

        }
    }

    /// <summary>
    /// Positional record, so two instances are equal when both schema names are equal.
    /// </summary>
    public record TenantSchemaInfo(string TenantSchemaName, string TemplateSchemaName);
}
