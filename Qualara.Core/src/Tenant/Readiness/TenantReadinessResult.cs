/*
 * Describes whether a tenant is ready by holding three lists of pending items (service databases,
 * model initializers, metadata packages) and a ResultKind that the list setters keep in step.
 * Ready builds a finished result, while other callers assign the lists they found, and each
 * assignment ORs the matching flag into ResultKind. AnyNotCompletedRoutine answers from the list
 * contents rather than from the flags.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Metadata;
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Tenant.Readiness
{
    [PublicModel]
    public class TenantReadinessResult
    {
        private IReadOnlyList<string> _unfinishedServiceDbs;
        private IReadOnlyList<ModelInitName> _unfinishedModelInitializers;
        private IReadOnlyList<MetadataPackageDescriptor> _unfinishedMetadataPackages;

        /// <summary>
        /// Starting every list empty keeps AnyNotCompletedRoutine from dereferencing null when a
        /// caller assigns only some lists; ResultKind begins at the enum's default value.
        /// </summary>
        public TenantReadinessResult()
        {
            _unfinishedServiceDbs = [];
            _unfinishedModelInitializers = [];
            _unfinishedMetadataPackages = [];
        }

        /// <summary>
        /// Only ever widened: the list setters OR flags in and nothing clears them, so assigning a
        /// list, even an empty one, leaves its flag set.
        /// </summary>
        public TenantReadyResultKind ResultKind { get; private set; }

        public TenantDescriptor TenantDescriptor { get; private set; }

        public string SchemaName { get; private set; }

        public IReadOnlyList<string> UnfinishedServiceDbs
        {
            get => _unfinishedServiceDbs;
            set
            {
                _unfinishedServiceDbs = value;
                ResultKind |= TenantReadyResultKind.AwaitingDatabases;
            }
        }

        public IReadOnlyList<ModelInitName> UnfinishedModelInitializers
        {
            get => _unfinishedModelInitializers;
            set
            {
                _unfinishedModelInitializers = value;
                ResultKind |= TenantReadyResultKind.AwatingModelInits;
            }
        }

        public IReadOnlyList<MetadataPackageDescriptor> UnfinishedMetadataPackages
        {
            get => _unfinishedMetadataPackages;
            set
            {
                _unfinishedMetadataPackages = value;
                ResultKind |= TenantReadyResultKind.AwatingMetadata;
            }
        }

        /// <summary>
        /// Sets no list, so the flag-adding setters never run and ResultKind is exactly Ready.
        /// </summary>
        public static TenantReadinessResult Ready(TenantDescriptor tenantDescriptor, string schemaName)
        {
            return new TenantReadinessResult
            {
                TenantDescriptor = tenantDescriptor,
                ResultKind = TenantReadyResultKind.Ready,
                SchemaName = schemaName,
            };
        }

        /// <summary>
        /// Are there pending routines blocking tenant readiness (from the perspective of tenant consumers)?
        /// </summary>
        public bool AnyNotCompletedRoutine()
        {
            // A null list assigned through one of the setters makes this call throw.
            return UnfinishedServiceDbs.Any() ||
                UnfinishedMetadataPackages.Any() ||
                UnfinishedModelInitializers.Any();
        }
    }
}
