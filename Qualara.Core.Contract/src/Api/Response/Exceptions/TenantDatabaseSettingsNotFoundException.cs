/*
 * Serializable exception for tenant database settings that cannot be found, with the standard
 * constructors, including the protected one that rebuilds it from serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace Qualara.Core.Contract.Api.Response.Exceptions;

[Serializable]
public class TenantDatabaseSettingsNotFoundException : Exception
{
    public TenantDatabaseSettingsNotFoundException()
    {
    }

    public TenantDatabaseSettingsNotFoundException(string message)
        : base(message)
    {
    }

    public TenantDatabaseSettingsNotFoundException(string message, Exception inner)
        : base(message, inner)
    {
    }

    protected TenantDatabaseSettingsNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
