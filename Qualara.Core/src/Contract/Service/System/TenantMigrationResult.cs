/*
 * The outcome of migrating one tenant, where success is derived from whether an exception was
 * supplied.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.System.Tenant;
using Newtonsoft.Json;
using System;

namespace Qualara.Core.Contract.Service.System
    ;

[PublicModel]
public class TenantMigrationResult
{            
    /// <summary>
    /// A parameterless constructor that sets nothing, leaving TenantDescriptor null and IsSuccess
    /// false.
    /// </summary>
    private TenantMigrationResult() { }

    public TenantMigrationResult(TenantDescriptor tenantDescriptor, Exception exception)
    {
        TenantDescriptor = tenantDescriptor;
        Exception = exception;
        // A null exception means success; passing any exception marks the result as failed.
        IsSuccess = exception == null;
    }

    public TenantDescriptor TenantDescriptor { get; private set; }
    public bool IsSuccess { get; private set; }

    /// <summary>
    /// Excluded from JSON, and because it is getter-only it is set only by the public constructor.
    /// </summary>
    [JsonIgnore]
    public Exception Exception { get; }
}
