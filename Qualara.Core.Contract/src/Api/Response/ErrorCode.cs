namespace Qualara.Core.Contract.Api.Response;

/// <summary>
/// Later members number implicitly from Validation = 1, so inserting one shifts all following
/// codes.
/// </summary>
public enum ErrorCode
{
    InternalError = 0,
    
    Validation = 1,
    AccessDenied,
    AuthenticationRequired,
    MethodNotFound,

    /// <summary>
    /// Use this error if an entity cannot be returned, because it does not exist inside the current tenant.
    /// </summary>
    NotExists,

    /// <summary>
    /// Use this error as a result of a creating/move/copy/update command, if an entity with the same name, code or criteria already exists.
    /// </summary>
    AlreadyExists,
    
    /// <summary>
    /// Implicitly numbered, so its value depends on the members declared before it.
    /// </summary>
    TenantNotReady,
    
    /// <summary>
    /// Use an error with this code if an entity is used by other entities and can therefore not be deleted without manual or command-driven cascading.
    /// </summary>
    CannotDeleteEntityInUse,
    
    ConcurrencyConflict,

    /// <summary>
    /// Signals the server returned a response without the current tenant.
    /// </summary>
    NoTenant,

    FeatureAccessDenied,

    /// <summary>
    /// Indicates that a client built for a different module is talking to the server.
    /// E.g. an old client of another module is talking to an aggregator and gets this code.
    /// </summary>
    AppAccessDenied,
    Timeout,
    JsonDeserializationError
}
