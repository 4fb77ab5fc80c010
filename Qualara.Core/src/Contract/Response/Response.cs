namespace Qualara.Core.Contract.Response
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;

    /// <summary>
    ///     Response creation for the Api results.
    /// </summary>
    public static class Response
    {
        /// <summary>
        ///     Creates success response containing empty value.
        /// </summary>
        /// <returns>
        ///     Success response container with empty value.
        /// </returns>
        [MustUseReturnValue]
        public static Response<Unit> Success() => Success(Unit.Value);

        /// <summary>
        ///     Creates success response containing value.
        /// </summary>
        /// <param name="value">Value to store in response.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>
        ///     Success response container with value.
        /// </returns>
        [MustUseReturnValue]
        public static Response<T> Success<T>(T value) => Response<T>.Create(new ErrorOrValue<T>(value));

        /// <summary>
        ///     Creates failure response containing error code.
        /// </summary>
        /// <param name="errorCode">Represents business line error in the domain.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>
        ///     Failure response container with error.
        /// </returns>
        [MustUseReturnValue]
        public static Response<T> Failure<T>(ErrorCode errorCode) => Response<T>.Create(new ErrorOrValue<T>(errorCode));

        /// <summary>
        ///     Creates failure response containing exception.
        /// </summary>
        /// <param name="exception">.NET exception. It should not be used for a business line error.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>
        ///     Failure response container with error.
        /// </returns>
        [MustUseReturnValue]
        public static Response<T> Failure<T>(System.Exception exception) => Response<T>.Create(new ErrorOrValue<T>(exception));

        /// <summary>
        ///     Creates failure response containing error code and exception.
        /// </summary>
        /// <param name="errorCode">Represents business line error in the domain.</param>
        /// <param name="exception">.NET exception. It should not be used for a business line error.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>
        ///     Failure response container with error.
        /// </returns>
        [MustUseReturnValue]
        public static Response<T> Failure<T>(ErrorCode errorCode, System.Exception exception) => Response<T>.Create(new ErrorOrValue<T>(errorCode, exception));

        /// <summary>
        ///    Creates failure response containing error code and message.
        /// </summary>
        /// <param name="errorCode">Represents business line error in the domain.</param>
        /// <param name="message">Message to store in response.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>
        ///     Failure response container with error.
        /// </returns>
        [MustUseReturnValue]
        public static Response<T> Failure<T>(ErrorCode errorCode, string message) => Response<T>.Create(new ErrorOrValue<T>(errorCode, message));

        /// <summary>
        ///     Creates failure response containing error.
        /// </summary>
        /// <param name="error">Error to store in response.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>
        ///     Failure response container with error.
        /// </returns>
        [MustUseReturnValue]
        public static Response<T> Failure<T>(Error error) => Response<T>.Create(new ErrorOrValue<T>(error));

        /// <summary>
        ///     Creates failure response containing access denied error code and message.
        /// </summary>
        /// <param name="message">Message to store in response. If not supplied will default to error code string.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>
        ///     Failure response container with access denied error code and message.
        /// </returns>
        [MustUseReturnValue]
        public static Response<T> AccessDenied<T>(string? message = null)
        {
            // A null message falls back to the enum name, so the response never carries a null
            // message. An empty string is kept as given.
            const ErrorCode errorCode = ErrorCode.AccessDenied;
            // This is the same path as Failure with an error code and a message, with the code
            // fixed to AccessDenied.
            return Response<T>.Create(new ErrorOrValue<T>(errorCode, message ?? errorCode.ToString()));
        }

        /// <summary>
        ///   Creates failure response containing not exists error code and message.
        /// </summary>
        /// <param name="message">Message to store in response. If not supplied will default to error code string.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>
        ///    Failure response container with not exists error code and message.
        /// </returns>
        [MustUseReturnValue]
        public static Response<T> NotExists<T>(string? message = null)
        {
            // A null message falls back to the enum name. An explicitly passed empty string is
            // kept unchanged.
            const ErrorCode errorCode = ErrorCode.NotExists;
            // This is the same construction as Failure with an error code and a message, with the
            // code fixed to NotExists.
            return Response<T>.Create(new ErrorOrValue<T>(errorCode, message ?? errorCode.ToString()));
        }
    }
}
