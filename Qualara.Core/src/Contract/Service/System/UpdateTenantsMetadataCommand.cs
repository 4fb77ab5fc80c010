/*
 * Carries pairs of a metadata package and the tenants it applies to, and hands them to the system
 * API service to update those tenants.
 */
using Qualara.Core.Contract.Batching;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Metadata;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;
using System.Collections.Generic;

namespace Qualara.Core.Contract.Service.System
    ;

public class UpdateTenantsMetadataCommand
    : Command<
        ISystemApiService,
        Unit
    >
{
    /// <summary>
    /// Each pair links one package to a list of tenants. Because this is a list, the same package
    /// may appear in more than one pair.
    /// </summary>
    public required List<KeyValuePair<MetadataPackageDescriptor, List<TenantDescriptor>>> MetadataForTenants { get; set; }

    /// <summary>
    /// Only null is rejected, so an empty list passes validation and reaches the service.
    /// </summary>
    public override void Validate()
        => Verify.Ensure(this, it => it.MetadataForTenants)
            .IsNotNull();

    /// <summary>
    /// The service receives the whole command and reads the pairs from MetadataForTenants.
    /// </summary>
    protected override Response<Unit> ApplyImpl(ISystemApiService service)
        => service.UpdateTenantsMetadata(this);
}
