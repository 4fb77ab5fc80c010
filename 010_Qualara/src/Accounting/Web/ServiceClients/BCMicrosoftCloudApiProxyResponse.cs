namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Represents the response format from the public-facing API wrapper.
    /// Usually differs only in error structure.
    /// </summary>
    public class BCMicrosoftCloudApiProxyResponse<T>
    {
        /// <summary>
        /// Structured error returned from the proxy wrapper (public API error format).
        /// Format is different from the "regular" request error format.
        /// </summary>
        public BCMicrosoftCloudApiProxyError? Error { get; set; }
        /// <summary>
        /// True if the proxy reported an error for this request.
        /// </summary>
        public bool HasError { get; set; }
        /// <summary>
        /// Deserialized successful result from the proxy (no error).
        /// </summary>
        public T? Value { get; set; }
    }
}
