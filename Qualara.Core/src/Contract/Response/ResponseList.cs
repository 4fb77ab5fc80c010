namespace Qualara.Core.Contract.Response
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response;
    using System.Collections.Generic;

    /// <summary>
    ///     Creates ResponseList results for ApiEndpoints.
    /// </summary>
    /// <see cref="Response" />
    public static class ResponseList
    {
        /// <summary>
        ///     Creates failure response containing error code.
        /// </summary>
        /// <param name="errorCode">Represents business line error in the domain.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>
        ///     Failure response container with error.
        /// </returns>
        public static ResponseList<T> Failure<T>(ErrorCode errorCode) => ResponseList<T>.Create(new ErrorOrValue<IList<T>>(errorCode));

        /// <summary>
        ///     Creates failure response containing error code and message.
        /// </summary>
        /// <param name="errorCode">Represents business line error in the domain.</param>
        /// <param name="errorMessage">Message to store in response.</param>
        /// <typeparam name="T">Value type.</typeparam>
        /// <returns>
        ///     Failure response container with error.
        /// </returns>
        public static ResponseList<T> Failure<T>(ErrorCode errorCode, string errorMessage) => ResponseList<T>.Create(new ErrorOrValue<IList<T>>(errorCode, errorMessage));

        /// <summary>
        ///     Creates response list containing items which can have: one, many, zero items.
        /// </summary>
        /// <param name="items">Items to store in response.</param>
        /// <typeparam name="T">Item type.</typeparam>
        /// <returns>Response list.</returns>
        public static ResponseList<T> Create<T>(IList<T> items) => ResponseList<T>.Create(new ErrorOrValue<IList<T>>(items));
    }
}
