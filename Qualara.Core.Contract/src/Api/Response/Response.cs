/*
 * Wraps an ErrorOrValue as the envelope of an API reply and turns a carried error into a typed
 * exception for callers that want plain values. UnwrapValue runs EnsureSuccess before it reads
 * Value, so that path never hands back the default value of a failed reply. IsFailed and Error
 * only forward to the wrapped ErrorOrValue and are left out of JSON, so only ErrorOrValue is
 * serialized.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Json;
using Qualara.Core.Contract.Logging;
using Newtonsoft.Json;
using ExhaustiveMatching;

namespace Qualara.Core.Contract.Api.Response;

public class Response<T> : IResponse {
    [JsonConstructor]
    protected Response() { }

    /// <summary>
    /// Being required, ErrorOrValue must be set by every object initializer, and both Create
    /// overloads do so.
    /// </summary>
    public required ErrorOrValue<T> ErrorOrValue { get; init; }

    public static Response<T> Create(ErrorOrValue<T> value)
        => new Response<T> { ErrorOrValue = value };

    public static Response<T> Create(T value)
        => Create(new ErrorOrValue<T>(value));
    
    /// <summary>
    /// Returns quietly on success. Otherwise it maps each listed code to an exception whose message
    /// is the GetDisplayValue text, and any code not listed ends in ExhaustiveMatch.Failed.
    /// </summary>
    public void EnsureSuccess()
    {
        if (!ErrorOrValue.IsFailed) return;
        
        var error = ErrorOrValue.Error;
        var statusCode = ErrorExtensions.GetDisplayValue(error);

        switch (error.ErrorCode) {
            // These six codes have no exception type of their own, so they surface as
            // InvalidOperationException.
            case ErrorCode.InternalError:
            case ErrorCode.MethodNotFound:
            case ErrorCode.AlreadyExists:
            case ErrorCode.TenantNotReady:
            case ErrorCode.CannotDeleteEntityInUse:
            case ErrorCode.ConcurrencyConflict:
                throw new InvalidOperationException(statusCode);
            
            case ErrorCode.Validation: throw new RequestValidationException(statusCode);
            case ErrorCode.AccessDenied: throw new AccessDeniedException(statusCode);
            case ErrorCode.FeatureAccessDenied: throw new FeatureAccessDeniedException(statusCode);
            case ErrorCode.AppAccessDenied: throw new AppAccessDeniedException(statusCode);
            case ErrorCode.NoTenant: throw new TenantDatabaseSettingsNotFoundException(statusCode);
            case ErrorCode.Timeout: throw new ServerTimeoutException(statusCode);
            // The raw Data is kept on the exception as JsonData, with an empty string in its place
            // when it is null.
            case ErrorCode.JsonDeserializationError: throw new JsonDeserializationException(statusCode) { JsonData = error.Data ?? "" };
            case ErrorCode.NotExists: throw new EntityNotExistsException(statusCode);
            case ErrorCode.AuthenticationRequired: throw new AuthenticationRequiredException(statusCode);
            default: throw ExhaustiveMatch.Failed(error.ErrorCode);
        }
    }

    /// <summary>
    /// Only writes to the log and never throws, so the caller carries on after a failure.
    /// </summary>
    public void LogErrorIfFailed(ILog log)
    {
        if (IsFailed)
        {
            log.Error(ErrorExtensions.GetDisplayValue(Error));
        }
    }

    [MustUseReturnValue]
    public T UnwrapValue()
    {
        EnsureSuccess();
        return ErrorOrValue.Value;
    }

    /// <summary>
    /// Checks whether the response holds an error equal to provided <paramref name="errorCode"/>.
    /// </summary>
    public bool IsError(ErrorCode errorCode)
        => ErrorOrValue.Error?.ErrorCode == errorCode;

    [Newtonsoft.Json.JsonIgnore]
    [MemberNotNullWhen(true, nameof(Error))]
    public bool IsFailed => ErrorOrValue.IsFailed;

    [Newtonsoft.Json.JsonIgnore]
    public Error? Error => ErrorOrValue.Error;
}
