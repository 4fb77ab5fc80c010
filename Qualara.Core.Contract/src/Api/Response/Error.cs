/*
 * Models a call outcome as either a value or an Error that carries a code, a message and detail
 * text, and turns an Error into a readable line for logs and exceptions. ErrorOrValue counts as
 * failed only when Error is set, and every error constructor leaves Value at its default. The
 * private parameterless constructors let Newtonsoft.Json rebuild both types from their serialized
 * properties.
 */
using System;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.Response;

public static class ErrorExtensions
{
    /// <summary>
    /// Picks a prefix by error code and appends Error.ToString(). The three access-denied codes
    /// share one wording, and codes without a case, such as AuthenticationRequired or
    /// MethodNotFound, get the generic text.
    /// </summary>
    public static string GetDisplayValue(this Error error)
    {
        switch (error.ErrorCode)
        {
            case ErrorCode.InternalError:
                return $"Response holds an internal error: {error}";
            case ErrorCode.Validation:
                return $"Response holds a validation error: {error}";
            case ErrorCode.AccessDenied:
                return $"Response holds an access denied error: {error}";
            case ErrorCode.FeatureAccessDenied:
                return $"Response holds an access denied error: {error}";
            case ErrorCode.AppAccessDenied:
                return $"Response holds an access denied error: {error}";
            case ErrorCode.NoTenant:
                return $"Response holds a no tenant error: {error}";
            case ErrorCode.NotExists:
                return $"Response holds an entity does not exist error: {error}";
            case ErrorCode.Timeout:
                return $"Response holds a server timeout error: {error}";
            case ErrorCode.JsonDeserializationError:
                return $"Response holds a JSON deserialization error: {error}";
            default:
                return $"Response holds an error: {error}";
        }
    }
}

public class ErrorOrValue<T>
{
    [JsonConstructor]
    private ErrorOrValue()
    {}

    public ErrorOrValue(T value)
    {
        Value = value;
    }

    public ErrorOrValue(ErrorCode errorCode)
    {
        // The enum name serves as the message, so ErrorCode.Timeout gives the message "Timeout",
        // and Data is left empty.
        Error = new Error(errorCode, errorCode.ToString(), string.Empty);
        Value = default!;
    }

    public ErrorOrValue(Exception ex)
        : this(ErrorCode.InternalError, ex)
    { }

    public ErrorOrValue(ErrorCode errorCode, Exception ex)
    {
        // Message takes the exception's own message, while Data holds the translator's fuller
        // rendering of the exception.
        Error = new Error(errorCode, ex.Message, Qualara.Core.Contract.Exceptions.ExceptionTranslator.ToString(ex));
        Value = default!;
    }

    public ErrorOrValue(ErrorCode errorCode, string message)
    {
        Error = new Error(errorCode, message, string.Empty);
        Value = default!;
    }

    public ErrorOrValue(Error error)
    {
        Error = error;
        Value = default!;
    }

    /// <summary>
    /// A null Value is left out of the JSON, so a failed result serializes with only its Error.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public T Value { get; private set; }

    [Newtonsoft.Json.JsonIgnore]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNullWhen(returnValue: true, nameof(Error))]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNullWhen(returnValue: false, nameof(Value))]
    public bool IsFailed => Error != null;

    public Error? Error { get; private set; }
}

public class Error
{
    [JsonConstructor]
    private Error()
    { }

    public Error(ErrorCode errorCode, string message, string data)
    {
        ErrorCode = errorCode;
        Message = message;
        Data = data;
    }

    public ErrorCode ErrorCode { get; private set; }
    public string Message { get; private set; }
    public string Data { get; private set; }

    /// <summary>
    /// Data goes on its own line after the message and code, so an empty Data leaves a trailing
    /// line break.
    /// </summary>
    public override string ToString()
    {
        return $"Message: {Message}. ErrorCode: {ErrorCode}. {Environment.NewLine}{Data}";
    }

    public static Error AuthenticationRequired() => new Error(
        ErrorCode.AuthenticationRequired,
        "Token is revoked or invalid",
        "");
    
    public static Error MethodNotFound(string message) => new Error(
        ErrorCode.MethodNotFound,
        message,
        "");

}
