/*
 * Carries the maximum number of response body characters to log. A null argument falls back to
 * 1024.
 */
namespace Qualara.Core.Diagnostic
{
    public class ResponseBodyLogDetails
    {
        private const int DefaultMaxBodyLength = 1024;

        public int MaxBodyLength { get; }

        public ResponseBodyLogDetails(int? maxBodyLength)
        {
            MaxBodyLength = maxBodyLength ?? DefaultMaxBodyLength;
        }
    }
}
